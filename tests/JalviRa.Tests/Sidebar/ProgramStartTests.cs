using System.Text.Json.Nodes;
using JalviRa.Tests.Ai;
using JalviRa.Tests.Support;
using JalviRa.Tests.Web;

namespace JalviRa.Tests.Sidebar;

/// <summary>
/// The handles, the panel and a second launch through the program's own start: Program's DI and App put the handles on the screen edges, a tap opens the
/// panel, whose show fills MainViewModel's children (the observation card among them), again and again, and a second
/// launch's command line reaches CommandLinesHandler.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class ProgramStartTests
{
    [Fact]
    public async Task PutsAHandleOnEachEdgeAndATapOpensThePanelWithItsModulesFilled()
    {
        // The observation entry is on: its server is laid out as on a board.
        using var server = EasiObservationTests.LayOutServer();
        // The desktop files module lists this file once the panel's children are filled.
        await using var program = await ProgramOnDisplay.StartAsync(home => File.WriteAllText(Path.Combine(home, "Desktop", "lesson.pptx"), ""));
        // Signed in through the observation card's QR code, the card shows its buttons (their templates are built in
        // code).
        await ProgramOnDisplay.WaitUntilAsync(async () => (await StandInControl.SendAsync(HttpMethod.Get, program.Web, "/_control/qrlogin"))!
            .AsArray().Any(c => c!["state"]!.GetValue<string>() == "Pending"), "the observation card asked for no login code");
        await StandInControl.SendAsync(HttpMethod.Post, program.Web, "/_control/qrlogin/scan");
        await StandInControl.SendAsync(HttpMethod.Post, program.Web, "/_control/qrlogin/confirm");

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
        await ProgramOnDisplay.WaitUntilAsync(() => ObservationCardHasContentAsync(program), "the observation card is empty", 30);

        // A tap beside the panel closes it; the other edge's handle opens it again.
        await program.TapAsync(ProgramOnDisplay.ScreenWidth / 2, 100);
        var left = (await WaitForViewableHandlesAsync(program)).Single(h => h.X == 0);
        // The program hides a panel that shows again within 300 ms of its unmap (MainWindow.OnWindowUnmapNotify); a
        // person's next tap comes later.
        await Task.Delay(1000);
        await program.TapAsync(left.X + left.Width / 2, left.Y + left.Height / 2);
        await ProgramOnDisplay.WaitUntilAsync(async () => (await program.WindowsAsync("JalviRa")).Any(w => w.IsViewable && w.X == 0),
            "the panel did not open again");
        await ProgramOnDisplay.WaitUntilAsync(() => ObservationCardHasContentAsync(program), "the observation card is empty", 30);
        await Task.Delay(2000);
        Assert.Contains(await program.WindowsAsync("JalviRa"), w => w.IsViewable);
    }

    /// <summary>
    /// Whether the open panel's observation card (the area in MainWindow's observation colour #2C3038) holds white
    /// text; an empty card is that colour alone.
    /// </summary>
    private static async Task<bool> ObservationCardHasContentAsync(ProgramOnDisplay program)
    {
        if ((await program.WindowsAsync("JalviRa")).FirstOrDefault(w => w.IsViewable) is not { } panel)
        {
            return false;
        }
        var (width, height, pixels) = await program.CaptureAsync(panel);
        bool Is(int x, int y, Func<byte, byte, byte, bool> colour) => colour(pixels[(y * width + x) * 4 + 2], pixels[(y * width + x) * 4 + 1], pixels[(y * width + x) * 4]);
        var card = (from y in Enumerable.Range(0, height) from x in Enumerable.Range(0, width)
                    where Is(x, y, (r, g, b) => (r, g, b) == (0x2C, 0x30, 0x38)) select (x, y)).ToList();
        if (card.Count == 0)
        {
            return false;
        }
        var white = 0;
        for (var y = card.Min(p => p.y); y <= card.Max(p => p.y); y++)
        {
            for (var x = card.Min(p => p.x); x <= card.Max(p => p.x); x++)
            {
                white += Is(x, y, (r, g, b) => r > 220 && g > 220 && b > 220) ? 1 : 0;
            }
        }
        return white > 20;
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
