using System.Collections.Immutable;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Apis.Services.Apps.MiniApps.Configs;

namespace JalviRa.Apis.Services.Apps.MiniApps;

public partial class MiniAppManager
{
    /// <summary>
    /// Sends the current tool config to UDI, without the tools that are no longer installed.
    /// </summary>
    private void SyncCurrentMiniAppsConfig()
    {
        var currentConfig = Container.Current.EnsureGet<IMiniAppConfigProvider>().GetCurrentMiniAppsConfig();
        _ = SyncMiniAppsConfig(currentConfig?.ToUdiMiniAppInfos());
    }

    /// <summary>
    /// Puts <paramref name="miniAppId"/> second in the config (first when the config is empty), taking it from where
    /// it was; e.g. [a, b, c] with c gives [a, c, b].
    /// </summary>
    private static ImmutableArray<string> CorrectlyAddMiniAppToSecondPlace(ImmutableArray<string>? miniAppIds,
        string miniAppId)
    {
        var ids = (miniAppIds ?? []).Remove(miniAppId);
        return ids.Insert(Math.Min(1, ids.Length), miniAppId);
    }
}
