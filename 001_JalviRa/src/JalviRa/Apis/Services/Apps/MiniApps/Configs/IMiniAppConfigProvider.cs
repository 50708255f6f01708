using System;
using System.Collections.Immutable;
using System.Threading.Tasks;

namespace JalviRa.Apis.Services.Apps.MiniApps.Configs;

/// <summary>
/// 小应用配置提供者
/// </summary>
public interface IMiniAppConfigProvider
{
    /// <summary>
    /// 小应用配置更新成功事件
    /// </summary>
    event EventHandler<MiniAppConfigUpdatedEventArgs> MiniAppConfigUpdated;

    /// <summary>
    /// Nullable result distinguishes no config available from an empty list.
    /// </summary>
    Task<ImmutableArray<UdiMiniAppInfo>?> GetMiniAppsConfigAsync();

    /// <summary>
    /// 获取当前的小应用配置，没有则为 null
    /// </summary>
    ImmutableArray<string>? GetCurrentMiniAppsConfig();

    /// <summary>
    /// 更新小应用配置
    /// </summary>
    void UpdateMiniAppsConfig(ImmutableArray<string> miniAppIds);

    /// <summary>
    /// 恢复小应用配置
    /// </summary>
    Task RestoreMiniAppsConfigAsync();
}
