/*
 * Finds an icon file path for an executable on Linux, returning null on other platforms or when
 * nothing is found. The executable path is reduced to an application id. The id's .desktop entry
 * is read from the system applications directory, then from the user's, to get its Icon value.
 * That value is used directly as a file path or, with the id as fallback, passed as a name to the
 * icon-name lookup. Every returned path has passed File.Exists.
 */
using System.Runtime.Versioning;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.DesktopIcons.Linux;
using JalviRa.Framework.IO;
using JalviRa.Utils.IO;
using FilePath = JalviRa.Framework.IO.FilePath;

namespace JalviRa.Apis.Services.DesktopIcons;

public class ExecutableIconHelper
{
    public string? GetExecutableIcon(string executablePath, int desiredUniformSize)
    {
        if (OperatingSystem.IsLinux())
        {
            return LookupIconPathOfLinuxExecutable(executablePath, desiredUniformSize);
        }

        return null;
    }

    /// <summary>
    /// (Linux 专用) 在 X11 中尝试实现给定可执行文件图标的查找。<br/>
    /// 这个方法使用 <c>WM_CLASS</c> 属性查找图标。
    /// </summary>
    [SupportedOSPlatform("linux")]
    public string? LookupIconPathOfLinuxExecutable(string executablePath, int? desiredUniformSize)
    {
        if (!File.Exists(executablePath))
        {
            return null;
        }

        // 此方法参考 Windows 写的 _WM_CLASS，不需要看源代码
        // https://stackoverflow.com/questions/7334420/list-windows-titles-and-their-associated-icons-via-x-c
        //
        // 我们暂时只解析属性。具体查找可以在利用 application_id 查找文件路径后，到 Desktop Entry 里查找
        // 注意 Debian 系和 REHL 系系统图标的位置不一样。差异为：icons 文件夹的层级不一样

        var applicationId = GetUosInstalledAppId(executablePath);
        var iconValue = ReadIconValueFromDesktopFile(applicationId);
        // File.Exists is false for null, so a missing entry or Icon key falls through to the name
        // lookup.
        if (File.Exists(iconValue))
        {
            return iconValue;
        }
        // An Icon value containing a directory separator is taken as a path; since that file
        // doesn't exist, no name lookup is tried.
        if (iconValue?.Contains(Path.DirectorySeparatorChar) == true)
        {
            // 图标包含路径，但文件不存在，放弃查找
            return null;
        }

        // A bare Icon name is preferred; without one, the application id itself serves as the icon
        // name.
        var iconNameOrId = iconValue ?? applicationId;
        var iconPath = WMClassIcon.LookupIconPathFromIconName(iconNameOrId, desiredUniformSize);
        if (iconPath is null || !File.Exists(iconPath))
        {
            Log.Warn($"[ExecutableIcon] 图标未找到：Icon={iconValue}, Id={applicationId}, Path={iconPath}");
            return null;
        }

        return iconPath;
    }

    /// <summary>
    /// 对于 UOS (Deepin) 系统，在深度容器（Deepin Overlay）中安装的程序，进程路径一律是 <c>/opt/apps/{appId}/file/name</c>，
    /// 该方法通过分析这个路径中是否含有 <c>/opt/apps/</c> 前缀并进一步拆分路径得到其所属应用的 ApplicationId。
    /// </summary>
    /// <param name="executablePath">一个进程路径。</param>
    /// <returns>应用的 ApplicationId 或文件名。</returns>
    [SupportedOSPlatform("linux")]
    private string GetUosInstalledAppId(string executablePath)
    {
        // Example: /opt/apps/x.y.z/files/bin/run splits into opt, apps, x.y.z and so on, giving
        // x.y.z; with nothing after /opt/apps, the file name is used instead.
        if (executablePath.StartsWith("/opt/apps/"))
        {
            var parts = executablePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length <= 2)
            {
                return Path.GetFileName(executablePath);
            }

            return parts[2];
        }

        return Path.GetFileName(executablePath);
    }

    [SupportedOSPlatform("linux")]
    private static string? ReadIconValueFromDesktopFile(string applicationId)
    {
        // 按照 ApplicationId guideline，applicationId= 文件名，这里使用 application_id 进行查找
        // https://docs.flatpak.org/zh-cn/latest/conventions.html#flatpak-application-ids
        // https://developer.gnome.org/documentation/guidelines/maintainer/integrating.html#application-id

        // 先在系统的 /usr/share 查找，如果没有再去用户配置的 ~/.local/share 里查找（至少 UOS 会安装在 /usr/share/applications 下）
        // 这一个 Icon 查找逻辑很简单，这里暂时不使用第三方库
        // https://specifications.freedesktop.org/icon-theme-spec/latest/index.html#icon_lookup

        const string groupName = "Desktop Entry";
        const string keyName = "Icon";
        // The system directory wins; ~/.local/share/applications is read only when the system has
        // no matching entry or no Icon key.
        var value = LookupIconValueOnApplicationDirectory("/usr/share/applications")
               ?? LookupIconValueOnApplicationDirectory(Path.Combine(
                   Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share/applications"));
        return value;

        // 辅助函数

        string? LookupIconValueOnApplicationDirectory(string shareApplicationDirectory)
        {
            // The entry is named after the id, e.g. x.y.z.desktop, and only the Icon key of its
            // Desktop Entry group is read.
            var desktopFilePath =
                Path.Combine(shareApplicationDirectory, applicationId + ".desktop");
            if (!File.Exists(desktopFilePath))
            {
                return null;
            }

            var result = new ConfParser().ParseSection(new FilePath(desktopFilePath),
                groupName,
                [keyName]);
            return result.GetValueOrDefault(keyName);
        }
    }
}
