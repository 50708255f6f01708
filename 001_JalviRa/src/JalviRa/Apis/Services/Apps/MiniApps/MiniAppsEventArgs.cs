/*
 * Event arguments carrying an immutable snapshot of mini app info entries.
 */
using System.Collections.Immutable;

namespace JalviRa.Apis.Services.Apps.MiniApps;

public class MiniAppsEventArgs(ImmutableArray<MiniAppInfo> miniApps) : EventArgs
{
    public ImmutableArray<MiniAppInfo> MiniApps { get; } = miniApps;
}
