/*
 * Keeps a process-wide service locator so any code can reach the core app services through static
 * properties. AddStaticServices registers the singletons, builds the provider and stores it in
 * _locator. Each public property then resolves its service through EnsureApi on first access and
 * caches it in its own field. AddStaticServices must therefore run before any property is read, or
 * that read throws InvalidOperationException.
 */
using System;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Sytazo.AppHosting.Extensions.Configuration;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Configurations;
using Sytazo.Configurations.Core;
using JalviRa.Apis.Services.Account;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Apis.Services.Udi;
using JalviRa.UI;
using JalviRa.UI.SideBars.ViewModels.Apps.Ipc;

namespace JalviRa.Apis;

/// <summary>
/// 管理 JalviRa 的全局服务项。
/// </summary>
public static class Esb
{
    /// <summary>
    /// 全局服务定位器。
    /// </summary>
    private static IServiceProvider? _locator;

    /// <summary>
    /// 程序信息服务。
    /// </summary>
    private static IAppInfo? _appInfo;

    /// <summary>
    /// 全局路径服务。
    /// </summary>
    private static ISideBarPath? _path;

    /// <summary>
    /// 全局配置器。
    /// </summary>
    private static IAppConfigurator? _appConfigurator;

    /// <summary>
    /// 通用设备识别客户端。
    /// </summary>
    private static UdiClient? _udiClient;

    /// <summary>
    /// 托管端通用设备识别注册表。
    /// </summary>
    private static UdiRegister? _udiRegister;

    /// <summary>
    /// 程序信息服务。
    /// </summary>
    public static IAppInfo AppInfo => EnsureApi(ref _appInfo);

    /// <summary>
    /// 路径服务。
    /// </summary>
    public static ISideBarPath Path => EnsureApi(ref _path);

    /// <summary>
    /// 配置器。
    /// </summary>
    public static IAppConfigurator AppConfigurator => EnsureApi(ref _appConfigurator);

    /// <summary>
    /// 通用设备识别客户端。
    /// </summary>
    public static UdiClient UdiClient => EnsureApi(ref _udiClient);

    /// <summary>
    /// 托管端通用设备识别注册表。
    /// </summary>
    public static UdiRegister UdiRegister => EnsureApi(ref _udiRegister);

    /// <summary>
    /// 应用程序生命周期实例。
    /// </summary>
    public static IClassicDesktopStyleApplicationLifetime? App =>
        (IClassicDesktopStyleApplicationLifetime?)Application.Current?.ApplicationLifetime;

    /// <summary>
    /// The ??= means a service is looked up only while its field is still null, and the first
    /// non-null result is kept for good. If _locator is not built yet, or Get returns null, nothing
    /// is cached and the call throws, so a later call after initialization can still succeed.
    /// Calling AddStaticServices a second time replaces _locator, but fields cached earlier keep
    /// their old instances.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static T EnsureApi<T>(ref T? field) where T : class => field ??=
        _locator?.Get<T>() ??
        throw new InvalidOperationException("请在初始化完成后再使用 Esb。");

    /// <summary>
    /// 添加静态服务项。
    /// </summary>
    public static ServiceCollection AddStaticServices(this ServiceCollection service)
    {
        // Version and name data come from the assembly that contains Esb, not from the entry
        // assembly.
        service
            .AddSingleton<IAppInfo>(static s => new AppInfo(typeof(Esb).Assembly));

        // Registered before the configuration repo, because that factory resolves this path
        // service to locate its file.
        service
            .AddSingleton<ISideBarPath>(static s => new JalviRaPath("Fabrikam", "JalviRa"));

        // The config file lives at ApplicationDataFolder/Data/Configs.coin. The lambda runs only
        // when the repo is first resolved, so the path service is created on demand.
        service
            .AddSingleton(static s => ConfigurationFactory.FromFile(
                System.IO.Path.Combine(s.EnsureGet<ISideBarPath>().ApplicationDataFolder, "Data", "Configs.coin")));

        // The configurator is built from the FileConfigurationRepo singleton, so it shares the
        // repo's single file-backed store.
        service
            .AddSingleton<IAppConfigurator>(static s => s
                .EnsureGet<FileConfigurationRepo>()
                .CreateAppConfigurator());

        service
            .AddSingleton(static s => new UdiClient());

        service
            .AddSingleton(static s => new UdiRegister());

        // 保存账户信息。

        service
            .AddSingleton<IAccountService>(static s => new AccountService());

        // 窗口管理器。

        service
            .AddSingleton<IWindowManager>(static s => new WindowManager());

        // IPC 通讯服务。

        service.AddSingleton<IMiniAppIpcService>(static s => new MiniAppIpcService());

        // 边栏能力交换服务。

        if (ClientEdition.Current.FeatureSwitches.ProvideSideBarCapability)
        {
            // Registered only when the edition's feature switch is on. Otherwise resolving
            // ISideBarCapabilityProvider from the locator finds no registration.
            service
                .AddSingleton<ISideBarCapabilityProvider>(static s => new SideBarCapabilityProvider());
        }

        // 构建服务。

        _locator = service.BuildServiceProvider();
        // The collection is returned so further extension calls can be chained.
        return service;
    }
}
