/*
 * Registers services at the two container levels the app uses: application-wide singletons, and
 * per-window services that SideBarStartup adds to a child container for the window it handles. At
 * the window level the view model gets its own service provider, so MainViewModel resolves the
 * window's TopLevel and SchoolInfoManager from that child container.
 */
using Avalonia.Controls;
using Avalonia.Platform;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using static JalviRa.Apis.Esb;
using JalviRa.Apis.Services.Audio;
using JalviRa.Apis.Services.DeviceInformation;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.Apis.Services.Feedback;
using JalviRa.Apis.Services.OTA;
using JalviRa.Apis.Services.SeewoAI;
using JalviRa.Apis.Services.SeewoAI.EnvironmentTest;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Apis.Services.SystemUpdate;
using JalviRa.Customs;
using JalviRa.UI.SideBars.Views;
using JalviRa.UI.SideBars.Views.Core;
using JalviRa.UI.SideBars.ViewModels;

using JalviRa.Apis.Services.Apps.StartupProcessor;
using JalviRa.UI.Controls;

namespace JalviRa.Startup;

/// <summary>
/// 服务配置
/// </summary>
public static class ServiceCollectionStartup
{
    /// <summary>
    /// 应用程序单例服务
    /// </summary>
    /// <param name="collection"></param>
    /// <returns></returns>
    public static IServiceCollection AddAppLifeTimeServices(this IServiceCollection collection)
    {
        // Edition-specific services are added first, then the shared ones; every factory here
        // ignores its provider argument and calls a parameterless constructor.
        CustomEditionInitializer.AddCustomServicesByEdition(collection)
            // 代理实现，用于跨进程调用
            .AddSingleton<ISideBarService>(s => new SideBarServiceProxy())
            // 音量管理器
            .AddSingleton<IAudioVolumeManager>(s => new AudioVolumeManager())

            // 易观埋点
            .AddSingleton<EasiObservationConfigurator>(s => new EasiObservationConfigurator())

            // OTA 升级
            .AddSingleton<UpdateProvider>(s => new UpdateProvider())

            // 反馈
            .AddSingleton<IFeedbackService>(s => new FeedbackService())

            // 系统更新
            .AddSingleton<ISystemUpdateService>(s => new SystemUpdateService())

            // 启动检测
            .AddSingleton<IAppStartupProcessor>(s => new AppStartupProcessor());

        // The two AI services get a registration only when the edition's feature switch is on;
        // with it off, neither interface is registered.
        if (ClientEdition.Current.FeatureSwitches.UseSeewoAI)
        {
            collection.AddSingleton<ISeewoAIService>(s => new SeewoAIService());
            collection.AddSingleton<IEnvironmentTester>(s => new EnvironmentTester());
        }

        return collection;
    }

    /// <summary>
    /// 窗口范围服务
    /// </summary>
    /// <param name="collection"></param>
    /// <param name="window"></param>
    /// <returns></returns>
    public static IServiceCollection AddWindowServices(this IServiceCollection collection, Window window)
    {
        // MainViewModel is given the provider of the container being built here, so anything it
        // resolves through Locator comes from this window's registrations.
        return collection
            // 传入当前窗口的 TopLevel 给其他服务
            .AddSingleton<TopLevel>(s => window) // 此处不能使用 window.Screens，因为会导致移动的时候错乱
            // 窗口范围的主窗口视图模型
            .AddSingleton<MainViewModel>(sp => new MainViewModel {Locator = sp})
            // 获取设备、场所信息
            .AddSingleton<SchoolInfoManager>(sp => new SchoolInfoManager());
    }
}
