/*
 * Holds the Linux-only constants for finding installed applications: the applications directory
 * and the .desktop file suffix. SupportedOSPlatform lets the platform analyzer flag any use of
 * them on other systems.
 */
using System.Runtime.Versioning;

namespace JalviRa.Apis.Services.Apps.InstalledApps;

public static class InstalledAppsConstValues
{
    /// <summary>
    /// Linux 平台的已安装应用程序目录
    /// </summary>
    [SupportedOSPlatform("linux")]
    public const string InstalledAppsDirectory = "/usr/share/applications";

    /// <summary>
    /// .desktop 文件后缀
    /// </summary>
    [SupportedOSPlatform("linux")]
    public const string DesktopFileExtension = ".desktop";
}
