/*
 * Event payload carrying the current pinned apps as an immutable array.
 */
using System.Collections.Immutable;
using JalviRa.Apis.Services.Apps.InstalledApps;

namespace JalviRa.Apis.Services.Apps.PinnedApps;

public class PinnedAppsEventArgs(ImmutableArray<InstalledAppInfo> pinnedApps) : EventArgs
{
    public ImmutableArray<InstalledAppInfo> PinnedApps { get; } = pinnedApps;
}
