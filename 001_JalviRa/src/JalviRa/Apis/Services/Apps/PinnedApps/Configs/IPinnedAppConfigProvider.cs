/*
 * Manages the pinned-app list: pin or unpin a single id, replace the whole id list, or read it
 * back as InstalledAppInfo entries. Separate events report updates and removals.
 */
using System;
using System.Collections.Immutable;
using System.Threading.Tasks;
using JalviRa.Apis.Services.Apps.InstalledApps;

namespace JalviRa.Apis.Services.Apps.PinnedApps.Configs;

public interface IPinnedAppConfigProvider
{
    event EventHandler<PinnedAppsEventArgs> PinnedAppsUpdated;

    event EventHandler<RemovePinnedAppEventArgs> PinnedAppsRemoved;

    void PinApp(string appId);

    void UnpinApp(string appId);

    Task<ImmutableArray<InstalledAppInfo>> GetPinnedAppsConfigAsync();

    void UpdatePinnedAppsConfig(ImmutableArray<string> pinnedAppIds);
}
