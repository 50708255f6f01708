using System.Text.Json.Nodes;
using Avalonia.Headless.XUnit;
using JalviRa.Apis;
using JalviRa.Apis.Services.Apps.MiniApps;
using JalviRa.Apis.Services.Apps.MiniApps.Configs;
using JalviRa.Apis.Services.OTA;
using JalviRa.Apis.Services.SeewoAI;
using JalviRa.Tests.Support;
using JalviRa.UI.SideBars.ViewModels.Apps.Ipc;
using JalviRa.UI.SideBars.ViewModels.Apps;
using JalviRa.UI.SideBars.Views.SideModules;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.Tests.Desktop;

/// <summary>
/// Jobs 7, 33 and 34: the tool list kept from the mini-apps folder, and the answers to the MQTT and UDI requests
/// for it.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class MiniAppTests(JalviRaFixture fixture)
{
    /// <summary>
    /// The folder the Linux finder reads and watches; the code names no other.
    /// </summary>
    private const string MiniAppsFolder = "/etc/JalviRa/MiniApps";

    [Fact]
    public async Task AnIniFileInTheMiniAppsFolderAppearsInTheListAndGoesWhenRemoved()
    {
        Directory.CreateDirectory(MiniAppsFolder);
        // Named after this process: the folder is the machine's.
        var appId = $"tests.desktop.stopwatch{Environment.ProcessId}";
        var iniFile = Path.Combine(MiniAppsFolder, $"jalvira-tests-{Environment.ProcessId}.ini");
        var manager = new MiniAppManager();
        try
        {
            await File.WriteAllTextAsync(iniFile, $"""
                [MiniApp]
                AppId={appId}
                AppName=stopwatch
                DisplayName=Stopwatch
                ExecutablePath=/bin/true
                """);
            var found = await manager.FindAllAvailableMiniAppsAsync();
            Assert.Equal("Stopwatch", found.Single(a => a.Id == appId).DisplayName);
            Assert.Contains(manager.AllMiniAppInfos, a => a.Id == appId);

            File.Delete(iniFile);
            Assert.DoesNotContain(await manager.FindAllAvailableMiniAppsAsync(), a => a.Id == appId);
            Assert.DoesNotContain(manager.AllMiniAppInfos, a => a.Id == appId);
        }
        finally
        {
            File.Delete(iniFile);
        }
    }

    [Fact]
    public async Task AToolsRequestOverMqttIsAnsweredWithTheToolsList()
    {
        _ = new MiniAppManager();
        var subscribed = new TaskCompletionSource();
        Esb.UdiRegister.SubscribeSucceed += (_, _) => subscribed.TrySetResult();
        await subscribed.Task.WaitAsync(TimeSpan.FromSeconds(30));

        var reply = await fixture.Mqtt.RequestAsync("v1/residentsidebar/tools/1");

        var ids = JsonNode.Parse(reply!)!.AsArray().Select(tool => (string?)tool!["id"]);
        Assert.Equal(MiniAppIds.LinuxSupportedInnerMiniAppIds.Concat(MiniAppIds.LinuxSupportedOuterMiniAppIds), ids);
    }

    [AvaloniaFact]
    public async Task AUdiServiceRequestForTheMiniAppsIsAnsweredWithTheShownOnes()
    {
        // The board's tools, with their icons.
        using var tools = new DeviceFolder(MiniAppsFolder);
        // The program starts these services before any window, on its own threads; so do the tests, as the headless UI
        // thread runs only during a UI test.
        await Task.Run(() => (Esb.UdiRegister, Container.Current.EnsureGet<IMiniAppConfigProvider>(),
            Container.Current.EnsureGet<ISeewoAIService>(), Container.Current.EnsureGet<UpdateProvider>(),
            Container.Current.EnsureGet<IMiniAppIpcService>()));
        var viewModel = new MiniAppsViewModel();
        _ = new MiniAppsView { DataContext = viewModel };
        Assert.True(await StandInUdi.WaitUntilAsync(() => viewModel.MiniApps.Any(a => a.Icon is not null)));

        var (status, body) = (404, "");
        for (var i = 0; i < 60 && status == 404; i++)
        {
            (status, body) = await StandInUdi.RequestAsync(fixture.Udi.Address, "/v1/residentsidebar/miniapps/get");
            await Task.Delay(status == 404 ? 500 : 0);
        }

        Assert.Equal(200, status);
        var answered = JsonNode.Parse(body)!.AsArray();
        Assert.Equal(viewModel.MiniApps.Where(a => !a.Info.Id.StartsWith(MiniAppsViewModel.PlaceHolderPrefix)).Select(a => a.Info.Id),
            answered.Select(app => (string?)app!["id"]));
        // Each app's icon is saved under the temporary folder, named by its id.
        Assert.All(answered, app => Assert.Equal(Path.Combine(Esb.Path.TempFolder, "MiniApps\\Icons", $"{app!["id"]}.png"),
            (string?)app["icon"]));
    }
}
