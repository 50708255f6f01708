using System.Diagnostics;
using System.Text.RegularExpressions;

namespace JalviRa.Tests.Sidebar;

/// <summary>
/// The built program (001's JalviRa.dll) started as a person starts it, on an Xvfb display of its own, with the test
/// process's environment (the fixture's home and stand-in hosts). It runs in a session of its own, in which later
/// launches (<see cref="LaunchAgainAsync"/>) find it as the running instance, whatever instance this test process holds.
/// Needs the Debian packages xvfb, x11-utils and xdotool.
/// </summary>
internal sealed partial class ProgramOnDisplay : IAsyncDisposable
{
    /// <summary>
    /// 001's own build output (the copy beside the tests resolves some packages from the test's frameworks), in the
    /// tests' configuration: tests/JalviRa.Tests/bin/{configuration}/net10.0 → 001_JalviRa/src/JalviRa/bin/{configuration}/net10.0.
    /// </summary>
    private static readonly string ProgramFile = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory,
        "../../../../../001_JalviRa/src/JalviRa/bin", new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name, "net10.0/JalviRa.dll"));

    private readonly Process _xvfb;
    private readonly Process _session;
    private int _launches;

    private ProgramOnDisplay(string display, Process xvfb, Process session)
    {
        Display = display;
        _xvfb = xvfb;
        _session = session;
    }

    public string Display { get; }

    public const int ScreenWidth = 1920;

    public static async Task<ProgramOnDisplay> StartAsync()
    {
        var number = Enumerable.Range(100, 100).First(n => !File.Exists($"/tmp/.X11-unix/X{n}") && !File.Exists($"/tmp/.X{n}-lock"));
        var xvfb = Process.Start(new ProcessStartInfo("Xvfb", [$":{number}", "-screen", "0", $"{ScreenWidth}x1080x24", "-nolisten", "tcp"])
        {
            RedirectStandardError = true,
        })!;
        xvfb.ErrorDataReceived += (_, _) => { };
        xvfb.BeginErrorReadLine();
        await WaitUntilAsync(() => File.Exists($"/tmp/.X11-unix/X{number}"), "Xvfb did not start");

        var session = new ProcessStartInfo("setsid", ["bash", "-s"])
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            Environment = { ["DISPLAY"] = $":{number}" },
        };
        var program = new ProgramOnDisplay($":{number}", xvfb, Process.Start(session)!);
        await program._session.StandardInput.WriteLineAsync($"dotnet '{ProgramFile}' >/dev/null 2>&1 &");
        await program._session.StandardInput.FlushAsync();
        return program;
    }

    /// <summary>
    /// Starts the program again with <paramref name="args"/> (singleton forwarding) and waits for that launch to exit.
    /// </summary>
    public async Task<int> LaunchAgainAsync(params string[] args)
    {
        var marker = $"launch-{++_launches}-exited:";
        var words = string.Join(' ', args.Select(a => $"'{a}'"));
        await _session.StandardInput.WriteLineAsync($"dotnet '{ProgramFile}' {words} >/dev/null 2>&1; echo {marker}$?");
        await _session.StandardInput.FlushAsync();
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
        while (await _session.StandardOutput.ReadLineAsync(timeout.Token) is { } line)
        {
            if (line.StartsWith(marker, StringComparison.Ordinal))
            {
                return int.Parse(line[marker.Length..]);
            }
        }
        throw new InvalidOperationException("the session ended");
    }

    /// <summary>
    /// The top-level windows named <paramref name="title"/> on the display.
    /// </summary>
    public async Task<IReadOnlyList<XWindow>> WindowsAsync(string title)
    {
        var windows = new List<XWindow>();
        foreach (Match match in TreeLine().Matches(await RunAsync("xwininfo", "-root", "-tree")))
        {
            if (match.Groups["title"].Value != title) continue;
            var id = match.Groups["id"].Value;
            var viewable = (await RunAsync("xwininfo", "-id", id)).Contains("Map State: IsViewable", StringComparison.Ordinal);
            windows.Add(new XWindow(id, int.Parse(match.Groups["x"].Value), int.Parse(match.Groups["y"].Value),
                int.Parse(match.Groups["w"].Value), int.Parse(match.Groups["h"].Value), viewable));
        }
        return windows;
    }

    public Task TapAsync(int x, int y) => RunAsync("xdotool", "mousemove", $"{x}", $"{y}", "click", "1");

    public static async Task WaitUntilAsync(Func<bool> condition, string failure, int seconds = 90)
        => await WaitUntilAsync(() => Task.FromResult(condition()), failure, seconds);

    public static async Task WaitUntilAsync(Func<Task<bool>> condition, string failure, int seconds = 90)
    {
        var deadline = DateTime.UtcNow.AddSeconds(seconds);
        while (!await condition())
        {
            Assert.True(DateTime.UtcNow < deadline, failure);
            await Task.Delay(250);
        }
    }

    private async Task<string> RunAsync(string file, params string[] args)
    {
        var start = new ProcessStartInfo(file, args) { RedirectStandardOutput = true, Environment = { ["DISPLAY"] = Display } };
        using var process = Process.Start(start)!;
        var output = await process.StandardOutput.ReadToEndAsync();
        await process.WaitForExitAsync();
        return output;
    }

    public async ValueTask DisposeAsync()
    {
        // The session, the program in it and what the program started.
        _session.Kill(true);
        await _session.WaitForExitAsync();
        _xvfb.Kill(true);
        await _xvfb.WaitForExitAsync();
        _session.Dispose();
        _xvfb.Dispose();
    }

    // e.g.  0x400015 "SideToggle": ("dotnet" "JalviRa")  24x156+1896+462  +1896+462
    [GeneratedRegex("""(?<id>0x[0-9a-f]+) "(?<title>[^"]*)": \([^)]*\)\s+(?<w>\d+)x(?<h>\d+)\+-?\d+\+-?\d+\s+\+(?<x>-?\d+)\+(?<y>-?\d+)""")]
    private static partial Regex TreeLine();
}

/// <summary>
/// A top-level X window: its id, its place on the screen, and whether it is shown.
/// </summary>
internal sealed record XWindow(string Id, int X, int Y, int Width, int Height, bool IsViewable);
