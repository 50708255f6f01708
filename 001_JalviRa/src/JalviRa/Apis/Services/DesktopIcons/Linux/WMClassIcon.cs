/*
 * Maps an icon name to the path of a .png or .svg file on Linux. It first searches user and system
 * icon directories, then size-specific subdirectories of the hicolor theme. LookupIconDirectories
 * yields candidate directories lazily in priority order, and the first existing directory that
 * holds a matching file decides the result. The sized fallback reads the size from "NxN" directory
 * names, collects one match per size, and passes the size choice to SelectBestSizedIcon. The
 * result is null when nothing matches.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using JalviRa.Utils.Linq;

namespace JalviRa.Apis.Services.DesktopIcons.Linux;

/// <summary>
/// 在 Linux 系统上按照 <see href="https://standards.freedesktop.org/icon-theme-spec/icon-theme-spec-latest.html">freedesktop 图标主题规范</see> 查找窗口图标。
/// </summary>
[SupportedOSPlatform("linux")]
public static class WMClassIcon
{
#pragma warning disable CS1058
    /// <summary>
    /// 在 Linux 系统上按照 <see href="https://standards.freedesktop.org/icon-theme-spec/icon-theme-spec-latest.html">freedesktop 图标主题规范</see> 查找窗口图标。
    /// </summary>
    /// <param name="iconName">通过解析窗口 _NET_WM_ICON_NAME 的到的图标名称</param>
    /// <param name="desiredUniformSize">理想的图标边长。如果为 null 则默认按应用来源的 64px … 32px 逐级查找。</param>
    /// <returns>返回匹配的文件路径列表。由窗口进程解释 PNG 或 SVG 等图片格式。</returns>
    public static string? LookupIconPathFromIconName(string iconName, int? desiredUniformSize = null)
    {
        // Non-existent directories are filtered out before Distinct, so a path that appears twice,
        // for example when XDG_DATA_DIRS repeats an entry, is searched only once.
        foreach (var iconDirectory in LookupIconDirectories(desiredUniformSize).Where(Directory.Exists).Distinct())
        {
            if (LookupIconPathByIconId(iconName, iconDirectory) is { } matchedIconPath)
            {
                return matchedIconPath;
            }
        }

        (string iconDirectory, string sizedDirectoryPostfix)[] sizedDirectories =
        [
            ("/usr/share/icons/hicolor/", "apps"),
        ];

        // 按照文件扩展名 ".png", ".svg" 过滤。
        foreach (var (sizedDirectoryPrefix, sizedDirectoryPostfix) in sizedDirectories)
        {
            // This phase runs only when no directory from the flat search held a match.
            var matchedIconPath = LookupIconInSizedDirectory(sizedDirectoryPrefix, sizedDirectoryPostfix, iconName, desiredUniformSize);
            if (matchedIconPath != null)
            {
                return matchedIconPath;
            }
        }

        return null;
    }
#pragma warning restore CS1058

    private static IEnumerable<string> LookupIconDirectories(int? desiredUniformSize)
    {
        var home = Environment.ExpandEnvironmentVariables("%HOME%");

        // 用户个人的主目录
        if (string.IsNullOrWhiteSpace(home) == false)
        {
            yield return Path.Combine(home, ".icons");
        }

        // 循环优先级最高的目录
        var iconsDataDir = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        // When XDG_DATA_HOME is empty or whitespace, the path falls back to .local/share/icons
        // under the expanded home value.
        yield return string.IsNullOrWhiteSpace(iconsDataDir) ? Path.Combine(home, ".local/share/icons") : Path.Combine(iconsDataDir, "icons");

        // 在 ~/.icons/、~/.local/share/icons 都没有找到再找系统范围内的图标。
        var iconsSysDataDir = Environment.GetEnvironmentVariable("XDG_DATA_DIRS");
        if (string.IsNullOrWhiteSpace(iconsSysDataDir) == false)
        {
            // Splitting on ':' while dropping empty entries turns "/usr/local/share::/usr/share"
            // into /usr/local/share/icons and /usr/share/icons. The two default paths below are
            // used only when the variable is empty or whitespace.
            foreach (var dataDir in iconsSysDataDir.Split(':', StringSplitOptions.RemoveEmptyEntries))
            {
                yield return Path.Combine(dataDir, "icons");
            }
        }
        else
        {
            yield return "/usr/local/share/icons";
            yield return "/usr/share/icons";
        }

        // These fixed directories are always yielded last, after the environment-derived ones.
        yield return "/usr/share/pixmaps";

        yield return "/usr/share/icons/ukui-icon-theme-default/scalable/apps/";
        yield return "/usr/share/icons/ukui-icon-theme-classical/scalable/apps/";
        yield return "/usr/share/icons/hicolor/scalable/apps/";
    }

    private static string? LookupIconInSizedDirectory(string sizedDirectoryPrefix, string sizedDirectoryPostfix, string iconName, int? desiredUniformSize)
    {
        // Only top-level directories whose name contains 'x' are considered, and the text before
        // the first 'x' is parsed as the size, so "48x48" gives 48. A name such as "ax2" makes
        // Int32.Parse throw a FormatException. Sizes are sorted ascending before the "apps"
        // subdirectories are searched.
        var matchedSizeValue = new DirectoryInfo(sizedDirectoryPrefix)
            .EnumerateDirectories("*x*", SearchOption.TopDirectoryOnly)
            .Select(x => (SizeValue: Int32.Parse(x.Name.Split('x')[0]), SizedDirectory: x))
            .Where(x => x.SizeValue > 0)
            .OrderBy(x => x.SizeValue)
            .Select(x => (x.SizeValue, IconDirectory: Path.Combine(x.SizedDirectory.FullName, sizedDirectoryPostfix)))
            .Where(x => Directory.Exists(x.IconDirectory))
            .Select(x => (x.SizeValue, MatchedFile: LookupIconPathByIconId(iconName, x.IconDirectory)))
            .Where(x => x.MatchedFile is { })
            .Select(x => (x.SizeValue, File: new FileInfo(x.MatchedFile!)))
            .ToList();
        // Null when no size directory holds a matching file.
        if (matchedSizeValue.Count == 0)
        {
            return null;
        }

        // Only the file half of the chosen (size, file) pair is kept; the choice depends on
        // desiredUniformSize and the SizeValue selector.
        var (_, bestFitFile) = matchedSizeValue.SelectBestSizedIcon(desiredUniformSize, x => x.SizeValue);
        return bestFitFile.FullName;
    }

    private static string? LookupIconPathByIconId(string iconName, string iconDirectory)
    {
        // Matches iconName.* in the top level only and keeps the extensions ".svg" and ".png" with
        // that exact casing. A symbolic link survives only if its target exists, resolved relative
        // to the link's directory. The first surviving file in enumeration order wins, since the
        // results are not sorted.
        return new DirectoryInfo(iconDirectory)
            .EnumerateFiles($"{iconName}.*", SearchOption.TopDirectoryOnly)
            .Where(x => x.Extension == ".svg" || x.Extension == ".png")
            .Where(x => x.LinkTarget == null || File.Exists(Path.Combine(x.DirectoryName!, x.LinkTarget)))
            .FirstOrDefault()?.FullName;
    }
}
