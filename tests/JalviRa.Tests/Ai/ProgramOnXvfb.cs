using System.Diagnostics;
using System.Text.RegularExpressions;
using JalviRa.Tests.Support;

namespace JalviRa.Tests.Ai;

/// <summary>
/// JalviRa itself, started from the build beside the tests on an X server of its own (Xvfb), with the fixture's
/// stand-in hosts and settings, a home of its own and a temporary folder of its own (where its IPC pipes and its
/// single-instance pipe live, so a JalviRa running elsewhere on the machine is not disturbed). Its windows are read
/// with xwininfo.
/// </summary>
internal sealed partial class ProgramOnXvfb : IDisposable
{
    private readonly Process _xvfb;
    private readonly Process _program;
    private readonly DirectoryInfo _home;

    private ProgramOnXvfb(Process xvfb, string display, DirectoryInfo home, Process program)
    {
        _xvfb = xvfb;
        Display = display;
        _home = home;
        _program = program;
    }

    public string Display { get; }

    /// <summary>
    /// The folder of the program's pipes (its TMPDIR).
    /// </summary>
    public string TempFolder => Path.Combine(_home.FullName, "tmp");

    public static ProgramOnXvfb Start(JalviRaFixture fixture)
    {
        var home = Directory.CreateTempSubdirectory("jalvira-program-");
        // Xvfb takes a free display and writes its number to the descriptor -displayfd names (1: its output).
        var xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -screen 0 1920x1080x24 -nolisten tcp")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        })!;
        var display = $":{xvfb.StandardOutput.ReadLine()}";

        // The fixture's settings (the MQTT broker) where the program reads them, under its own home.
        var dataHome = Path.Combine(home.FullName, ".local", "share");
        var configs = Path.Combine(dataHome,
            Path.GetRelativePath(Environment.GetEnvironmentVariable("XDG_DATA_HOME")!, fixture.ConfigsFile));
        Directory.CreateDirectory(Path.GetDirectoryName(configs)!);
        File.Copy(fixture.ConfigsFile, configs);
        var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "JalviRa.dll")}\"")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            Environment =
            {
                ["DISPLAY"] = display,
                ["HOME"] = home.FullName,
                ["XDG_DATA_HOME"] = dataHome,
                ["XDG_CONFIG_HOME"] = Directory.CreateDirectory(Path.Combine(home.FullName, ".config")).FullName,
                ["TMPDIR"] = Directory.CreateDirectory(Path.Combine(home.FullName, "tmp")).FullName,
            },
        };
        var program = Process.Start(start)!;
        program.OutputDataReceived += (_, _) => { };
        program.ErrorDataReceived += (_, _) => { };
        program.BeginOutputReadLine();
        program.BeginErrorReadLine();
        return new ProgramOnXvfb(xvfb, display, home, program);
    }

    /// <summary>
    /// The program's windows titled <paramref name="title"/>, and whether each is mapped (shown).
    /// </summary>
    public IReadOnlyList<(string Id, bool Shown)> Windows(string title)
    {
        var windows = new List<(string, bool)>();
        foreach (Match window in WindowLine().Matches(XWinInfo("-root -children")))
        {
            if (window.Groups["title"].Value == title)
            {
                var id = window.Groups["id"].Value;
                windows.Add((id, XWinInfo($"-id {id}").Contains("Map State: IsViewable")));
            }
        }
        return windows;
    }

    private string XWinInfo(string arguments)
    {
        using var xwininfo = Process.Start(new ProcessStartInfo("xwininfo", $"-display {Display} {arguments}")
        {
            RedirectStandardOutput = true,
        })!;
        var output = xwininfo.StandardOutput.ReadToEnd();
        xwininfo.WaitForExit();
        return output;
    }

    [GeneratedRegex("""^\s+(?<id>0x[0-9a-f]+) "(?<title>[^"]*)":""", RegexOptions.Multiline)]
    private static partial Regex WindowLine();

    public void Dispose()
    {
        _program.Kill(entireProcessTree: true);
        _program.WaitForExit();
        _xvfb.Kill();
        _xvfb.WaitForExit();
        _home.Delete(true);
    }
}
