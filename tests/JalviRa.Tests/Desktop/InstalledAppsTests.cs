using System.Text.Json.Nodes;
using Avalonia;
using Avalonia.Headless.XUnit;
using JalviRa.Apis.Services.Apps.InstalledApps;
using JalviRa.Apis.Services.Apps.PinnedApps.Configs;
using JalviRa.Apis.Services.DesktopWindows;
using JalviRa.Tests.Support;
using JalviRa.UI.SideBars.ViewModels.Apps;
using JalviRa.Utils.Apps;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.Tests.Desktop;

/// <summary>
/// Installed and pinned apps and the MQTT app requests, with the apps the UDI stand-in lists.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class InstalledAppsTests(JalviRaFixture fixture)
{
    private const string DesktopFileList = "/v1/iris/app/desktopFileList";
    private const string DesktopFileListChanged = "/v1/iris/app/onDesktopFileListChanged";

    /// <summary>
    /// UDI's desktop-file list of the given programs (Debian's, so that their executables exist), each as
    /// /usr/share/applications/{name}.desktop.
    /// </summary>
    private static string DesktopFiles(params string[] programs) => new JsonObject
    {
        ["id"] = "1",
        ["result"] = new JsonArray(programs.Select(program => (JsonNode)new JsonObject
        {
            // The exec is the program path followed by the %U field code; the first test checks
            // that these come back as separate path and arguments.
            ["id"] = program,
            ["name"] = program,
            ["exec"] = $"/usr/bin/{program} %U",
            ["filePath"] = $"/usr/share/applications/{program}.desktop",
            ["iconPath"] = "",
            ["from"] = "system",
        }).ToArray()),
    }.ToJsonString();

    private async Task ListAsync(params string[] programs)
    {
        var manager = InstalledAppsManager.Instance;
        await StandInUdi.PostAsync(fixture.Udi.Address, DesktopFileList, DesktopFiles(programs));
        // Only programs whose /usr/bin executable exists are expected, so no-such-program never
        // appears. Ids are the desktop-file paths: for example, ls gives
        // /usr/share/applications/ls.desktop.
        var expected = programs.Where(p => File.Exists($"/usr/bin/{p}")).Select(p => $"/usr/share/applications/{p}.desktop");
        // Repeats the change push until the manager's ids equal the expected ones in order, so the
        // test goes on only once the list has been reread.
        await StandInUdi.PushUntilAsync(fixture.Udi.Address, DesktopFileListChanged, "{}",
            () => manager.InstalledApps.Select(a => a.Id).SequenceEqual(expected));
    }

    [Fact]
    public async Task TheInstalledAppsComeFromUdisDesktopFileListAndFollowItsChangePush()
    {
        var manager = InstalledAppsManager.Instance;
        var changes = 0;
        manager.InstalledAppsChanged += (_, _) => Interlocked.Increment(ref changes);

        await ListAsync("ls", "cat", "no-such-program");
        Assert.Equal(["/usr/share/applications/ls.desktop", "/usr/share/applications/cat.desktop"],
            manager.InstalledApps.Select(a => a.Id));
        Assert.Equal(("/usr/bin/ls", "%U"), (manager.InstalledApps[0].ExecutablePath, manager.InstalledApps[0].Arguments));

        await ListAsync("cat", "sort");
        Assert.Equal(["/usr/share/applications/cat.desktop", "/usr/share/applications/sort.desktop"],
            manager.InstalledApps.Select(a => a.Id));
        // At least two, one per ListAsync, and more where a push was repeated.
        Assert.True(changes >= 2);
    }

    [Fact]
    public async Task AnAppsRequestOverMqttIsAnsweredWithTheInstalledAppsAndASlaveScreenGetsNothing()
    {
        _ = Container.Current.EnsureGet<IPinnedAppConfigProvider>();
        await ListAsync("ls", "head");
        // The board names the asking screen in every request.
        var master = new Dictionary<string, string> { ["ScreenType"] = "master" };
        string? reply = null;
        // Up to 30 requests, stopping once the reply holds head.desktop, since the MQTT answer can
        // still reflect an earlier list.
        for (var i = 0; i < 30 && reply?.Contains("head.desktop") != true; i++)
        {
            reply = await fixture.Mqtt.RequestAsync("v1/residentsidebar/apps/1", userProperties: master);
        }

        Assert.Equal(["/usr/share/applications/ls.desktop", "/usr/share/applications/head.desktop"],
            JsonNode.Parse(reply!)!.AsArray().Select(app => (string?)app!["id"]));
        Assert.Equal("", await fixture.Mqtt.RequestAsync("v1/residentsidebar/apps/1",
            userProperties: new Dictionary<string, string> { ["ScreenType"] = "slave" }));
    }

    /// <summary>
    /// A pinned list from the board that does not parse is dropped, and the next one is taken.
    /// </summary>
    [Fact]
    public async Task APinnedListThatDoesNotParseIsDroppedAndTheNextOneIsTaken()
    {
        const string fixedList = "/v1/touchmenu/app/fixed";
        var provider = Container.Current.EnsureGet<IPinnedAppConfigProvider>();
        await ListAsync("cat", "head");
        try
        {
            // A truncated body is pushed on the fixed-app path first; it cannot parse.
            await StandInUdi.PostAsync(fixture.Udi.Address, "/standin/push" + fixedList, "{\"apps\":");
            // The valid one-app list is then pushed until the provider returns exactly one app.
            // This shows the bad list did not stop the provider taking the next one.
            await StandInUdi.PushUntilAsync(fixture.Udi.Address, fixedList, "{\"apps\":[\"/usr/share/applications/cat.desktop\"]}",
                () => provider.GetPinnedAppsConfigAsync().Result.Length == 1);
            Assert.Equal(["/usr/share/applications/cat.desktop"], (await provider.GetPinnedAppsConfigAsync()).Select(a => a.Id));
        }
        finally
        {
            // Resets the board's pinned list to empty so later tests in the collection start with
            // no pins.
            await StandInUdi.PostAsync(fixture.Udi.Address, "/standin/push" + fixedList, "{\"apps\":[]}");
        }
    }

    [AvaloniaFact]
    public async Task ThreeAppsArePinnedAndAFourthIsRefused()
    {
        string[] programs = ["ls", "cat", "sort", "head"];
        // The installed list and the pinned list start off the UI thread, as in the program (the headless UI thread
        // runs only during a UI test).
        await Task.Run(() => ListAsync(programs));
        await Task.Run(() => Container.Current.EnsureGet<IPinnedAppConfigProvider>());
        var viewModel = new LocalAppsViewModel();

        foreach (var program in programs)
        {
            viewModel.PinApp(new DesktopWindowInfo
            {
                Id = 1, Title = program, Bounds = new PixelRect(0, 0, 800, 600), ExecutablePath = $"/usr/bin/{program}",
            });
            // Waits for the count to reach min(3, position): 1 after ls, 2 after cat, 3 after
            // sort, and still 3 after head, which is refused.
            await StandInUdi.WaitUntilAsync(() => viewModel.PinnedAppCount == Math.Min(3, Array.IndexOf(programs, program) + 1), 5);
        }

        Assert.Equal(3, viewModel.PinnedAppCount);
        Assert.Equal(["ls", "cat", "sort"], viewModel.Apps.Select(a => a.Name));
        // The pins went to the board (a retained notification each); the last one is the third app's.
        var lastPin = JsonNode.Parse((await fixture.Mqtt.GetRetainedAsync("v1/residentsidebar/app/changed"))!)!;
        Assert.Equal(("/usr/share/applications/sort.desktop", AppChangeType.Pinned), ((string?)lastPin["id"], (int?)lastPin["type"]));
    }
}
