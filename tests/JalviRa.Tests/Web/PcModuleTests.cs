/*
 * Tests of ModuleUsageService's module check through the proxy. One test uses a token issued by
 * the control endpoint, with the module switched on; the other uses a token the server refuses.
 * The first test switches the module back off in finally, so later tests see it disabled.
 */
using System.Text.Json.Nodes;
using JalviRa.Apis.Services.Web.PcModuleCheck;
using JalviRa.Tests.Support;

namespace JalviRa.Tests.Web;

/// <summary>
/// The account entrance of the AI-teaching tool: whether the user's modules are switched on.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class PcModuleTests(JalviRaFixture fixture)
{
    [Fact]
    public async Task ReadsWhetherTheUsersModuleIsEnabled()
    {
        var web = fixture.Web.ProxyAddress;
        var token = (await StandInControl.SendAsync(HttpMethod.Post, web, "/_control/tokens", new JsonObject { ["uid"] = "10004" }))!["token"]!.GetValue<string>();
        await StandInControl.SendAsync(HttpMethod.Put, web, "/_control/pcmodules", new JsonObject { [PcModuleUrl.EasiScreenPerceptionEntrance] = true });
        try
        {
            var response = await new ModuleUsageService(token).CheckPcModuleEnableAsync(PcModuleUrl.EasiScreenPerceptionEntrance);

            // Both Success and the entry's IsEnabled must hold, so a successful response with the
            // module off would fail the test.
            Assert.True(response.Success);
            Assert.True(response.EntryCollection.EasiScreenPerceptionEntrance.IsEnabled);
        }
        finally
        {
            await StandInControl.SendAsync(HttpMethod.Put, web, "/_control/pcmodules", new JsonObject { [PcModuleUrl.EasiScreenPerceptionEntrance] = false });
        }
    }

    [Fact]
    public async Task FailsForATokenTheServerRefuses()
    {
        var response = await new ModuleUsageService("not-a-token").CheckPcModuleEnableAsync(PcModuleUrl.EasiScreenPerceptionEntrance);

        Assert.False(response.Success);
        Assert.Equal(CloudResponseCode.AuthFail, response.ResponseCode);
        // On an auth failure the response carries AuthFail and no entry collection. Callers have
        // to check Success before reading EntryCollection.
        Assert.Null(response.EntryCollection);
    }
}
