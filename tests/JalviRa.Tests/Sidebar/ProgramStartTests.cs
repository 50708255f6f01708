using System.Text.Json.Nodes;
using JalviRa.Tests.Support;
using JalviRa.Tests.Web;

namespace JalviRa.Tests.Sidebar;

/// <summary>
/// Jobs 1-3 through the program's own start: Program's DI and App put the handles on the screen edges, a tap opens the
/// panel, whose show fills MainViewModel's children, and a second launch's command line reaches CommandLinesHandler.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class ProgramStartTests
{
    [Fact]
    public async Task PutsAHandleOnEachEdgeAndATapOpensThePanelWithItsModulesFilled()
    {
        // The desktop files module lists this file once the panel's children are filled.
        await using var program = await ProgramOnDisplay.StartAsync(home => File.WriteAllText(Path.Combine(home, "Desktop", "lesson.pptx"), ""));

        var handles = await WaitForViewableHandlesAsync(program);
        Assert.Contains(handles, h => h.X == 0);
        Assert.Contains(handles, h => h.X + h.Width == ProgramOnDisplay.ScreenWidth);

        var right = handles.Single(h => h.X > 0);
        await program.TapAsync(right.X + right.Width / 2, right.Y + right.Height / 2);

        await ProgramOnDisplay.WaitUntilAsync(async () => (await program.WindowsAsync("JalviRa")).Any(w => w.IsViewable),
            "the panel did not open");
        var panel = (await program.WindowsAsync("JalviRa")).Single(w => w.IsViewable);
        Assert.Equal(ProgramOnDisplay.ScreenWidth, panel.X + panel.Width);
        await ProgramOnDisplay.WaitUntilAsync(async () => (await program.WindowsAsync("SideToggle")).All(w => !w.IsViewable),
            "the handles did not slide away");

        // The panel reports its opening with what its children hold after the update that showing it runs (sent in the
        // reporter's next batch).
        JsonObject? opened = null;
        await ProgramOnDisplay.WaitUntilAsync(async () =>
        {
            opened = (await StandInControl.ReceivedAsync(program.Web, "telemetry.example"))
                .SelectMany(r => r!["body"]!["events"]!.AsArray())
                .Select(e => e!.AsObject())
                .LastOrDefault(e => e["id"]!.GetValue<string>() == "sidebar_start_click");
            return opened is not null;
        }, "the panel's opening was not reported");
        var properties = opened!["properties"]!;
        Assert.Equal(("右侧", "常规", "是"), (properties["sidebar_location"]!.GetValue<string>(),
            properties["sidebar_set_mode"]!.GetValue<string>(), properties["if_file"]!.GetValue<string>()));
    }

    [Fact]
    public async Task TheCommandLineOfASecondLaunchHidesAndShowsTheHandles()
    {
        await using var program = await ProgramOnDisplay.StartAsync();
        await WaitForViewableHandlesAsync(program);

        Assert.Equal(0, await program.LaunchAgainAsync("-ActionType", "HideAllSideWindows"));
        await ProgramOnDisplay.WaitUntilAsync(async () => (await program.WindowsAsync("SideToggle")).All(w => !w.IsViewable),
            "HideAllSideWindows left a handle shown");

        Assert.Equal(0, await program.LaunchAgainAsync("-ActionType", "ShowAllSideWindows"));
        await WaitForViewableHandlesAsync(program);
    }

    private static async Task<IReadOnlyList<XWindow>> WaitForViewableHandlesAsync(ProgramOnDisplay program)
    {
        IReadOnlyList<XWindow> handles = [];
        await ProgramOnDisplay.WaitUntilAsync(async () =>
        {
            handles = await program.WindowsAsync("SideToggle");
            return handles.Count == 2 && handles.All(h => h.IsViewable);
        }, "the two handles did not show");
        return handles;
    }
}
