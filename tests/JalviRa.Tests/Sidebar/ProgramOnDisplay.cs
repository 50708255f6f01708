using System.Diagnostics;
using System.Text.RegularExpressions;
using JalviRa.Hosts;
using JalviRa.Hosts.Ai;
using JalviRa.Hosts.Mqtt;
using JalviRa.Hosts.Udi;
using JalviRa.Hosts.Web;

namespace JalviRa.Tests.Sidebar;

/// <summary>
/// The built program (001's JalviRa.dll) started as a person starts it, on an Xvfb display of its own, with a home and
/// stand-in hosts of its own on free loopback ports (what it changes there does not reach the other tests; the service
/// assistant it reads is the fixture's, announced in its port file). It runs in a session of its own with a TMPDIR of
/// its own (where its single-instance mutex and pipe live): later launches
/// (<see cref="LaunchAgainAsync"/>) find it as the running instance, whatever instance this test process or another
/// program holds. Needs the Debian packages xvfb, openbox, x11-utils, x11-apps and xdotool, and setsid.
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
    private readonly StandInHosts _hosts;
    private Process _session = null!;
    private int _launches;

    private ProgramOnDisplay(string display, string home, Process xvfb, StandInHosts hosts)
    {
        Display = display;
        Home = home;
        _xvfb = xvfb;
        _hosts = hosts;
    }

    public string Display { get; }

    /// <summary>
    /// The program's HOME; its desktop folder is Home/Desktop.
    /// </summary>
    public string Home { get; }

    public Uri Web => _hosts.Get<WebServicesHost>().ProxyAddress;

    public Uri Udi => _hosts.Get<UdiHost>().Address;

    public const int ScreenWidth = 1920;

    /// <summary>
    /// Starts the program; <paramref name="prepare"/> runs first, with the program's home.
    /// </summary>
    public static async Task<ProgramOnDisplay> StartAsync(Action<string>? prepare = null)
    {
        var number = Enumerable.Range(100, 100).First(n => !File.Exists($"/tmp/.X11-unix/X{n}") && !File.Exists($"/tmp/.X{n}-lock"));
        var xvfb = Process.Start(new ProcessStartInfo("Xvfb", [$":{number}", "-screen", "0", $"{ScreenWidth}x1080x24", "-nolisten", "tcp"])
        {
            RedirectStandardError = true,
        })!;
        xvfb.ErrorDataReceived += (_, _) => { };
        xvfb.BeginErrorReadLine();
        await WaitUntilAsync(() => File.Exists($"/tmp/.X11-unix/X{number}"), "Xvfb did not start");

        var home = Directory.CreateTempSubdirectory("jalvira-program-").FullName;
        var hosts = await StandInHosts.StartAsync([new UdiHost(0), new WebServicesHost(0, Path.Combine(home, "ca-bundle.pem")),
            new AiDeviceHost(0), new MqttBroker(0, 0)]);
        var program = new ProgramOnDisplay($":{number}", home, xvfb, hosts);
        var web = hosts.Get<WebServicesHost>();
        var session = new ProcessStartInfo("setsid", ["bash", "-s"])
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            Environment =
            {
                ["DISPLAY"] = program.Display,
                ["HOME"] = program.Home,
                ["TMPDIR"] = Directory.CreateDirectory(Path.Combine(program.Home, "tmp")).FullName,
                ["XDG_DATA_HOME"] = Path.Combine(program.Home, ".local/share"),
                ["XDG_CONFIG_HOME"] = Path.Combine(program.Home, ".config"),
                ["UDI_URL"] = hosts.Get<UdiHost>().Address.ToString(),
                ["AI_SERVICE_URL"] = hosts.Get<AiDeviceHost>().Address!.ToString(),
                ["HTTP_PROXY"] = web.ProxyAddress.ToString(),
                ["HTTPS_PROXY"] = web.ProxyAddress.ToString(),
                ["NO_PROXY"] = "127.0.0.1,localhost",
                ["SSL_CERT_FILE"] = web.CaBundleFile,
            },
        };
        // As stubs/run.sh: the MQTT registration goes to the stand-in broker.
        var configs = Path.Combine(program.Home, ".local/share/Fabrikam/JalviRa/Data/Configs.coin");
        Directory.CreateDirectory(Path.GetDirectoryName(configs)!);
        await File.WriteAllTextAsync(configs, $"Debug.MqttBrokerEndPoint\n127.0.0.1:{hosts.Get<MqttBroker>().Port}\n>\n");
        Directory.CreateDirectory(Path.Combine(program.Home, "Desktop"));
        prepare?.Invoke(program.Home);

        program._session = Process.Start(session)!;
        // As stubs/run.sh: a window manager, which takes the focus from the panel at a tap beside it.
        await program._session.StandardInput.WriteLineAsync("openbox >/dev/null 2>&1 &");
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

    /// <summary>
    /// The pixels of <paramref name="window"/> as xwd (Debian's x11-apps) dumps them: 32 bits a pixel, blue first.
    /// </summary>
    public async Task<(int Width, int Height, byte[] Pixels)> CaptureAsync(XWindow window)
    {
        var start = new ProcessStartInfo("xwd", ["-silent", "-id", window.Id]) { RedirectStandardOutput = true, Environment = { ["DISPLAY"] = Display } };
        using var process = Process.Start(start)!;
        using var dump = new MemoryStream();
        await process.StandardOutput.BaseStream.CopyToAsync(dump);
        await process.WaitForExitAsync();
        // The header's fields are big-endian 32-bit words: its size, then width 4, height 5, bytes per line 12, colours 19.
        var bytes = dump.ToArray();
        int Field(int index) => System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(index * 4));
        var (width, height, stride) = (Field(4), Field(5), Field(12));
        var data = Field(0) + Field(19) * 12;
        var pixels = new byte[width * height * 4];
        for (var y = 0; y < height; y++)
        {
            Array.Copy(bytes, data + y * stride, pixels, y * width * 4, width * 4);
        }
        return (width, height, pixels);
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
        // The session: the program in it and what the program started, also outside its process tree (the
        // observation server).
        using (var kill = Process.Start("pkill", ["-KILL", "-s", $"{_session.Id}"])!)
        {
            await kill.WaitForExitAsync();
        }
        _session.Kill(true);
        await _session.WaitForExitAsync();
        _xvfb.Kill(true);
        await _xvfb.WaitForExitAsync();
        _session.Dispose();
        _xvfb.Dispose();
        await _hosts.DisposeAsync();
        Directory.Delete(Home, true);
    }

    // e.g.  0x400015 "SideToggle": ("dotnet" "JalviRa")  24x156+1896+462  +1896+462
    [GeneratedRegex("""(?<id>0x[0-9a-f]+) "(?<title>[^"]*)": \([^)]*\)\s+(?<w>\d+)x(?<h>\d+)\+-?\d+\+-?\d+\s+\+(?<x>-?\d+)\+(?<y>-?\d+)""")]
    private static partial Regex TreeLine();
}

/// <summary>
/// A top-level X window: its id, its place on the screen, and whether it is shown.
/// </summary>
internal sealed record XWindow(string Id, int X, int Y, int Width, int Height, bool IsViewable);
