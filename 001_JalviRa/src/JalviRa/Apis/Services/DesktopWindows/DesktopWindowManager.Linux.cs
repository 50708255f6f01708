/*
 * Lists and activates application windows on Linux by running X11 command-line tools through bash
 * and parsing their text output. GetAllLinuxWindowIds reads the root window's stacking client list
 * with xprop. GetLinuxWindowInfo then runs xwininfo per id, resolves the executable and checks for
 * an icon, dropping windows that lack any of these. FindWindowsOnLinux chains these lazily, so the
 * commands run only when the result is enumerated.
 */
using System.Diagnostics;
using System.Collections.Immutable;
using System.Globalization;
using System.IO;
using System.Runtime.Versioning;
using System.Text.RegularExpressions;
using Avalonia;
using JalviRa.Apis.Services.DesktopIcons;
using JalviRa.Utils.IO;

namespace JalviRa.Apis.Services.DesktopWindows;

public partial class DesktopWindowManager
{
    /// <summary>
    /// Executable paths in this set are filtered out in FindWindowsOnLinux; the default comparer
    /// makes the match exact and case-sensitive.
    /// </summary>
    private static readonly ImmutableHashSet<string> ProcessExceptedSet =
        ImmutableHashSet.ToImmutableHashSet(new string[]
        {
        });

    [SupportedOSPlatform("linux")]
    private void OpenWindowOnLinux(nint id)
    {
        ShellExecutor.RunLinuxBash($"xdotool windowactivate 0x{id:X}");
    }

    [SupportedOSPlatform("linux")]
    private IEnumerable<DesktopWindowInfo> FindWindowsOnLinux()
    {
        var windows = GetAllLinuxWindowIds()
            .Select(GetLinuxWindowInfo)
            .OfType<DesktopWindowInfo>()
            .Where(x => !ProcessExceptedSet.Contains(x.ExecutablePath)
                        && CheckIsWindowVisible(x));
        return windows;
    }

    [SupportedOSPlatform("linux")]
    private static bool CheckIsWindowVisible(DesktopWindowInfo info)
    {
        return true;
    }

    [SupportedOSPlatform("linux")]
    private DesktopWindowInfo? GetLinuxWindowInfo(nint id)
    {
        var xWinInfo = ShellExecutor.RunLinuxBash($"xwininfo -id 0x{id:X} -all");
        var parser = new ConfParser() { Separator = ':' };
        var dictionary = parser.ParseSection(xWinInfo);

        // The code expects the xwininfo header line to land under the key xwininfo, with the rest
        // of the line, Window id: 0x... and the quoted title, as its value.
        var xWinInfoTitle = dictionary.GetValueOrDefault("xwininfo");
        if (xWinInfoTitle is null)
        {
            return null;
        }

        var xWinInfoTitleRegexMatch = XWinInfoTitleRegex().Match(xWinInfoTitle);
        // Without a quoted name the title stays empty, and the window is dropped below.
        var title = xWinInfoTitleRegexMatch.Success
            ? xWinInfoTitleRegexMatch.Groups[1].Value
            : "";
        // Missing or unparsable fields fall back to 0.
        var x = int.TryParse(dictionary.GetValueOrDefault("Absolute upper-left X"),
            NumberStyles.Integer, CultureInfo.InvariantCulture, out var aX) ? aX : 0;
        var y = int.TryParse(dictionary.GetValueOrDefault("Absolute upper-left Y"),
            NumberStyles.Integer, CultureInfo.InvariantCulture, out var aY) ? aY : 0;
        var width = int.TryParse(dictionary.GetValueOrDefault("Width"),
            NumberStyles.Integer, CultureInfo.InvariantCulture, out var aWidth) ? aWidth : 0;
        var height = int.TryParse(dictionary.GetValueOrDefault("Height"),
            NumberStyles.Integer, CultureInfo.InvariantCulture, out var aHeight) ? aHeight : 0;
        // Only the text before the first space is parsed, so '4321 extra' gives 4321; a missing or
        // unparsable value gives 0.
        var processIdString = dictionary.GetValueOrDefault("Process id") ?? "";
        var processIdStringWithNoSpace = processIdString.IndexOf(' ');
        var processId = int.TryParse(
                processIdStringWithNoSpace > 0
                    ? processIdString[..processIdStringWithNoSpace]
                    : processIdString,
                NumberStyles.Integer, CultureInfo.InvariantCulture, out var aProcessId)
            ? aProcessId
            : 0;
        var executable = GetExecutablePathFromProcessIdOnLinux(processId);
        var iconPath = string.IsNullOrWhiteSpace(executable)
            ? null
            : NativeIconHelper.DesktopWindow.LookupIconPathOfLinuxWindow(id, null);
        var hasIcon = iconPath != null && File.Exists(iconPath);
        // A window also counts as having an icon when its _NET_WM_ICON reports a non-zero width
        // and height; in that case IconPath may stay null.
        hasIcon = hasIcon || NativeIconHelper.DesktopWindow.DetectWindowHasNetWMIcon(id);
        if (string.IsNullOrWhiteSpace(title)
            || string.IsNullOrWhiteSpace(executable)
            || !File.Exists(executable)
            || !hasIcon)
        {
            // 其它进程或权限不足，忽略
            return null;
        }

        return new DesktopWindowInfo()
        {
            Id = id,
            Title = title,
            Bounds = new PixelRect(x, y, width, height),
            ExecutablePath = executable,
            IconPath = iconPath,
        };
    }

    [SupportedOSPlatform("linux")]
    public static ImmutableArray<nint> GetAllLinuxWindowIds()
    {
        // The matched line looks like '_NET_CLIENT_LIST_STACKING(WINDOW): window id # 0x1e00004,
        // 0x3a00007', and the regex pulls out each hex id.
        var ids = ShellExecutor.RunLinuxBash(
            "xprop -root | grep '_NET_CLIENT_LIST_STACKING(WINDOW)'");
        var windowIds = LinuxWindowIdRegex().Matches(ids);
        // Ids that fail to parse as a 32-bit int become 0 and are removed.
        var intIds = windowIds.Select(x => int.TryParse(x.Groups[1].Value,
                NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var result)
                ? result
                : 0)
            .Where(x => x != 0)
            .Select(x => (nint)x);
        // EWMH lists this property in bottom-to-top stacking order, so reversing puts the topmost
        // window first.
        var result = intIds.Reverse();
        return result.ToImmutableArray();
    }

    [SupportedOSPlatform("linux")]
    private string? GetExecutablePathFromProcessIdOnLinux(int pid)
    {
        string? fileName;
        try
        {
            // GetProcessById throws ArgumentException when no process has that id, which ends the
            // search with null.
            fileName = Process.GetProcessById(pid).MainModule?.FileName;
        }
        catch (ArgumentException)
        {
            return null;
        }
        if (!string.IsNullOrWhiteSpace(fileName))
        {
            // .NET 6 及以上support 直接得到的路径
            return fileName;
        }

        // 退而求其次，使用 ps 命令执行
        var psResult = ShellExecutor.RunLinuxBash($"ps x | grep {pid}");
        // grep matches the pid anywhere in a line, so a line is kept only if its first field
        // equals the pid; the first such line wins, and null is returned when none does.
        string? processName = null;
        using var stringReader = new StringReader(psResult);
        var firstLine = stringReader.ReadLine();
        while (firstLine is not null)
        {
            // For '4321 pts/0 Sl 0:05 /usr/bin/app --x' the space-split fields put the command at
            // index 4, /usr/bin/app; lines with fewer than five fields are skipped.
            var psInfo = firstLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (psInfo.Length < 5)
            {
                firstLine = stringReader.ReadLine();
                continue;
            }

            var psInfoPidString = psInfo[0];
            var psInfoPid = int.TryParse(psInfoPidString,
                NumberStyles.Integer, CultureInfo.InvariantCulture, out var result)
                ? result
                : 0;
            if (psInfoPid != pid)
            {
                firstLine = stringReader.ReadLine();
                continue;
            }

            processName = psInfo[4];
            break;
        }

        return processName;
    }

    [GeneratedRegex("0x([0-9a-f]+)")]
    private static partial Regex LinuxWindowIdRegex();

    [GeneratedRegex("Window id: 0x[0-9a-f]+ \"(.+)\"")]
    private static partial Regex XWinInfoTitleRegex();
}
