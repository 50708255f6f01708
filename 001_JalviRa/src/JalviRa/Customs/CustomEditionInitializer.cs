using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Apis.Services.Apps.MiniApps.Configs;
using JalviRa.Apis.Services.Apps.PinnedApps.Configs;

namespace JalviRa.Customs;

/// <summary>
/// 自定义版扩展服务初始化
/// </summary>
public static class CustomEditionInitializer
{
    /// <summary>
    /// 添加自定义版的服务
    /// </summary>
    public static IServiceCollection AddCustomServicesByEdition(this IServiceCollection collection) => collection

        // 迷你应用配置提供器
        .AddSingleton<IMiniAppConfigProvider>(_ =>
            ClientEdition.Current.FeatureSwitches.UseLocalMiniAppConfig
                ? new LocalSettingMiniAppConfigProvider()
                : new GeneralMiniAppConfigProvider()
        )

        // 置顶应用配置提供器
        .AddSingleton<IPinnedAppConfigProvider>(_ =>
            ClientEdition.Current.FeatureSwitches.UseLocalPinnedAppConfig
                ? new LocalSettingPinnedAppConfigProvider()
                : new GeneralPinnedAppConfigProvider()
        );
}
