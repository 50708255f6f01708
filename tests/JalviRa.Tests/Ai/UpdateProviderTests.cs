using JalviRa.Apis.Services.OTA;
using JalviRa.Tests.Support;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.AutoUpdater.Models;
using Updater = Sytazo.AutoUpdater.AutoUpdater;

namespace JalviRa.Tests.Ai;

/// <summary>
/// On Linux, the update provider created at start updates JalviRa through the OTA agent of the UDI stand-in,
/// whose catalogue (device.json) holds JalviRa 1.0.0 with 1.0.1 to come.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class UpdateProviderTests
{
    [Fact]
    public async Task InstallsTheNewerVersionOfJalviRaAfterStartThenFindsNone()
    {
        // As App resolves it at start.
        var provider = Container.Current.EnsureGet<UpdateProvider>();

        // The agent has no update left for JalviRa once the provider installed the new version (its first check runs
        // ten seconds after its creation).
        var agent = new Updater(string.Empty);
        var deadline = DateTime.UtcNow.AddSeconds(40);
        CheckUpdateResult check;
        while ((check = await agent.CheckHasUpdateAsync("JalviRa", string.Empty)).HasUpdate)
        {
            Assert.True(DateTime.UtcNow < deadline, "JalviRa's update was not installed.");
            await Task.Delay(500);
        }
        Assert.Equal(GeneralState.Success, check.State);

        Assert.False(await provider.UpdateApp("JalviRa", null));
    }
}
