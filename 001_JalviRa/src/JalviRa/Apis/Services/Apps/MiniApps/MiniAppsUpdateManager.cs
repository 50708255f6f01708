/*
 * Requests an app update through the container's UpdateProvider, at most once per mini app id for
 * each manager instance. It acts only on Linux and only for locally executable mini apps that opt
 * into update checks. The installed package id comes from the executable path when that path
 * contains /opt/apps/; otherwise the mini app id is used.
 */
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Apis.Services.OTA;

namespace JalviRa.Apis.Services.Apps.MiniApps;

public class MiniAppsUpdateManager
{
    /// <summary>
    /// Ids already seen by this instance; entries are added and never removed, so the list lasts as
    /// long as the manager.
    /// </summary>
    private readonly IList<string> _updatedMiniApps = [];
    
    internal void TryUpdateMiniApp(MiniAppInfo info)
    {
        if (OperatingSystem.IsLinux())
        {
            if (info is LocalExecutableMiniAppInfo localExecutableMiniAppInfo)
            {
                if (_updatedMiniApps.Contains(info.Id))
                {
                    // 避免每次退回来都去检查更新
                    return;
                }
                // The id is recorded before CheckForUpdates is tested, so an app that opts out is
                // also skipped on later calls.
                _updatedMiniApps.Add(info.Id);
                if (localExecutableMiniAppInfo.CheckForUpdates)
                {
                    // 需要由主进程来做更新
                    // 默认卡片都是由 sidebar-desktop-portable 来管理
                    // ex: /opt/apps/com.sytazo.easiPerception_container_sidebar_dev/files/JalviRa/JalviRa.Apis.Linux -> com.sytazo.easiPerception_container_sidebar_dev
                    Container.Current.EnsureGet<UpdateProvider>().UpdateApp(GetInstalledIdByMiniAppId(localExecutableMiniAppInfo), null);
                }
            }
        }
    }

    private static string GetInstalledIdByMiniAppId(LocalExecutableMiniAppInfo info)
    {
        if (!string.IsNullOrEmpty(info.ExecutablePath))
        {
            // The pattern is not anchored, so /opt/apps/ may appear anywhere in the path. The
            // group takes word characters and dots up to the next slash, and at least one more
            // character must follow. For example, /opt/apps/pkg.a/x yields pkg.a, while
            // /opt/apps/pkg.a/ fails to match and the id is used instead.
            var regex = /*lang=regex*/ @"/opt/apps/([\w\.]+)/.+";
            var match = System.Text.RegularExpressions.Regex.Match(info.ExecutablePath, regex);
            if (match.Success)
            {
                // installed id
                return match.Groups[1].Value;
            }
        }
        return info.Id;
    }
}
