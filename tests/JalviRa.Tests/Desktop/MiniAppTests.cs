using System.Text.Json.Nodes;
using JalviRa.Apis.Services.Apps.MiniApps;
using JalviRa.Apis.Services.Apps.MiniApps.Configs;
using JalviRa.Tests.Sidebar;
using JalviRa.Tests.Support;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.Tests.Desktop;

/// <summary>
/// The tool list kept from the mini-apps folder, and the answers to the MQTT and UDI requests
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

    /// <summary>
    /// A listener that throws while one tool list is shown does not hold up the next list.
    /// </summary>
    [Fact]
    public async Task AToolListIsShownAfterAListenerThrewOnThePreviousOne()
    {
        var manager = new MiniAppManager();
        var configProvider = Container.Current.EnsureGet<IMiniAppConfigProvider>();
        var savedConfig = configProvider.GetCurrentMiniAppsConfig();
        string[] first = [MiniAppIds.Keyboard, MiniAppIds.HalfScreen], second = [MiniAppIds.HalfScreen, MiniAppIds.Keyboard];
        var threw = false;
        string[] shown = [];
        manager.MiniAppsUpdated += (_, e) =>
        {
            shown = [.. e.MiniApps.Select(a => a.Id)];
            if (!threw && shown.SequenceEqual(first))
            {
                threw = true;
                throw new InvalidOperationException("a listener's fault");
            }
        };
        try
        {
            configProvider.UpdateMiniAppsConfig([.. first]);
            Assert.True(await StandInUdi.WaitUntilAsync(() => threw, 10));
            configProvider.UpdateMiniAppsConfig([.. second]);
            Assert.True(await StandInUdi.WaitUntilAsync(() => shown.SequenceEqual(second), 10));
        }
        finally
        {
            configProvider.UpdateMiniAppsConfig(savedConfig ?? []);
        }
    }

    [Fact]
    public async Task AToolsRequestOverMqttIsAnsweredWithTheToolsList()
    {
        _ = new MiniAppManager();
        // Asked again until answered: the request topics are subscribed once the registration with the board is through.
        string? reply = null;
        for (var i = 0; i < 6 && reply is null; i++)
        {
            reply = await fixture.Mqtt.RequestAsync("v1/residentsidebar/tools/1");
        }

        var ids = JsonNode.Parse(reply!)!.AsArray().Select(tool => (string?)tool!["id"]);
        Assert.Equal(MiniAppIds.LinuxSupportedInnerMiniAppIds.Concat(MiniAppIds.LinuxSupportedOuterMiniAppIds), ids);
    }

    /// <summary>
    /// Through the program itself: its one mini-app view model answers (a test's view models would all answer), and the
    /// board's tools are there before it starts.
    /// </summary>
    [Fact]
    public async Task AUdiServiceRequestForTheMiniAppsIsAnsweredWithTheShownOnes()
    {
        // The board's tools, with their icons.
        using var tools = new DeviceFolder(MiniAppsFolder);
        await using var program = await ProgramOnDisplay.StartAsync();

        // Asked until the program shows the board's tools: a request before its mini-app view model listens goes
        // unanswered (504), and one before the tools are read is answered without them.
        var (status, body) = (404, "");
        for (var deadline = DateTime.UtcNow.AddSeconds(60); DateTime.UtcNow < deadline && !body.Contains("debian.xterm");)
        {
            (status, body) = await StandInUdi.RequestAsync(program.Udi, "/v1/residentsidebar/miniapps/get");
            await Task.Delay(status == 200 ? 0 : 500);
        }

        Assert.Equal(200, status);
        var answered = JsonNode.Parse(body)!.AsArray();
        // The tools a new home shows: the board's, by their priority.
        Assert.Equal(["debian.xcalc", "debian.xclock", "debian.xterm"], answered.Select(app => (string?)app!["id"]));
        // Each app's icon is saved under the program's temporary folder, named by its id.
        Assert.All(answered, app =>
        {
            Assert.Equal(Path.Combine(program.Home, "tmp", "Fabrikam", "JalviRa", "MiniApps\\Icons", $"{app!["id"]}.png"), (string?)app["icon"]);
            Assert.True(File.Exists((string?)app["icon"]));
        });
    }
}
