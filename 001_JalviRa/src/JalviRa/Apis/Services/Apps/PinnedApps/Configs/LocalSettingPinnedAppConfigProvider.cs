/*
 * Keeps the pinned app ids in app configuration and checks them against the installed-app list
 * from InstalledAppsManager. Pinning and unpinning edit the stored id list. They then reorder a
 * copy of the installed list so pinned apps come first, and save that copy through
 * CommonAppsCollector on a background task. When installed apps change, stored ids of apps no
 * longer installed are dropped. Subscribers then receive PinnedAppsUpdated with the remaining
 * apps. The constructor hooks the change event, so this runs from construction on.
 */
using System.Collections.Immutable;
using System.Runtime.InteropServices;
using JalviRa.Apis.Services.Apps.InstalledApps;
using JalviRa.Apis.Services.Apps.PinnedApps;
using JalviRa.Utils.Apps;

namespace JalviRa.Apis.Services.Apps.PinnedApps.Configs;

public class LocalSettingPinnedAppConfigProvider : IPinnedAppConfigProvider
{
    public LocalSettingPinnedAppConfigProvider()
    {
        InstalledAppsManager.Instance.InstalledAppsChanged += InstanceOnInstalledAppsChanged;
    }

    private void InstanceOnInstalledAppsChanged(object? sender, EventArgs e)
    {
        // Runs on the thread pool, so PinnedAppsUpdated fires there too, not on the thread that
        // raised the change.
        Task.Run(async () =>
        {
            // This call also writes the pruned id list back to configuration.
            var pinnedAppsConfig = await GetPinnedAppsConfigAsync();
            var pinnedIds = new List<string>();
            pinnedIds.AddRange(pinnedAppsConfig.Select(i => i.Id));
            UpdateCommonApps(ImmutableCollectionsMarshal.AsImmutableArray(pinnedIds.ToArray()));
            PinnedAppsUpdated?.Invoke(this, new PinnedAppsEventArgs(pinnedAppsConfig));
        });
    }

    /// <summary>
    /// 将已置顶UWP应用移动到优先匹配项，以便更快匹配
    /// </summary>
    /// <param name="pinnedAppIds"></param>
    private static void UpdateCommonApps(ImmutableArray<string> pinnedAppIds)
    {
        // ToList makes a new list, so the reordering below does not touch the manager's array.
        var installedApps = InstalledAppsManager.Instance.InstalledApps.ToList();

        // 修改已安装的应用列表排序，以便更快匹配出置顶应用
        for (int i = 0; i < pinnedAppIds.Length; i++)
        {
            var matchApp = installedApps.FirstOrDefault(a => a.Id == pinnedAppIds[i]);
            if (matchApp is not null)
            {
                installedApps.Remove(matchApp);
                installedApps.Insert(0, matchApp);
            }
        }

        // The save is not awaited; the caller returns before it finishes.
        Task.Run(() => CommonAppsCollector.Save(installedApps));
    }

    public event EventHandler<PinnedAppsEventArgs>? PinnedAppsUpdated;
    public void PinApp(string appId)
    {
        List<string> pinnedIds = [..Esb.AppConfigurator.Of<PinnedAppsConfiguration>().PinnedApps];
        // No duplicate check, so pinning an id that is already pinned stores it twice.
        pinnedIds.Add(appId);
        Esb.AppConfigurator.Of<PinnedAppsConfiguration>().PinnedApps = pinnedIds;

        UpdateCommonApps(ImmutableCollectionsMarshal.AsImmutableArray(pinnedIds.ToArray()));
    }

    public event EventHandler<RemovePinnedAppEventArgs>? PinnedAppsRemoved;
    public void UnpinApp(string appId)
    {
        var pinnedIds = Esb.AppConfigurator.Of<PinnedAppsConfiguration>().PinnedApps.ToImmutableArray();
        // ImmutableArray.Remove drops only the first occurrence; an absent id leaves the array
        // unchanged.
        pinnedIds = pinnedIds.Remove(appId);
        Esb.AppConfigurator.Of<PinnedAppsConfiguration>().PinnedApps = pinnedIds;

        UpdateCommonApps(ImmutableCollectionsMarshal.AsImmutableArray(pinnedIds.AsSpan().ToArray()));
    }

    public Task<ImmutableArray<InstalledAppInfo>> GetPinnedAppsConfigAsync()
    {
        List<string> pinnedIds = [..Esb.AppConfigurator.Of<PinnedAppsConfiguration>().PinnedApps];
        var installedApps = InstalledAppsManager.Instance.InstalledApps;
        // With an empty installed list, the stored ids are left unpruned, so pins survive until
        // apps are known.
        if (installedApps.Length <= 0)
        {
            return Task.FromResult(ImmutableArray<InstalledAppInfo>.Empty);
        }

        var existIds = new List<string>();
        foreach (var pinnedAppId in pinnedIds)
        {
            // Stored order is kept; only ids of installed apps pass.
            if (installedApps.Any(i => i.Id == pinnedAppId))
            {
                existIds.Add(pinnedAppId);
            }
        }

        // 排除未安装的应用
        Esb.AppConfigurator.Of<PinnedAppsConfiguration>().PinnedApps = existIds;

        var pinnedApps = new List<InstalledAppInfo>();
        // First cannot fail here because every id in existIds was matched above.
        pinnedApps.AddRange(existIds.Select(p => installedApps.First(i => i.Id == p)));
        return Task.FromResult(ImmutableCollectionsMarshal.AsImmutableArray(pinnedApps.ToArray()));
    }

    public void UpdatePinnedAppsConfig(ImmutableArray<string> pinnedAppIds)
    {
        if (pinnedAppIds.Any())
        {
            var installedApps = InstalledAppsManager.Instance.InstalledApps;
            // First throws if an id is not installed, and that happens before the event fires and
            // before the ids are saved.
            var pinnedApps = pinnedAppIds.Select(p => installedApps.First(i => i.Id == p));
            PinnedAppsUpdated?.Invoke(this, new PinnedAppsEventArgs([..pinnedApps]));
        }
        else
        {
            PinnedAppsUpdated?.Invoke(this, new PinnedAppsEventArgs(ImmutableArray<InstalledAppInfo>.Empty));
        }

        // This path saves without calling UpdateCommonApps, so the saved app order is not
        // refreshed.
        Esb.AppConfigurator.Of<PinnedAppsConfiguration>().PinnedApps = pinnedAppIds;
    }
}
