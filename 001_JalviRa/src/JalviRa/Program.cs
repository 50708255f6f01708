/*
 * Builds the Avalonia application and runs it under the classic desktop lifetime, returning that
 * lifetime's exit code from Main. The builder sets platform detection, a default font, compiled
 * language resources, software-only X11 rendering, a dependency-injection container,
 * single-instance enforcement, main-window set-up, info collection and ReactiveUI. The
 * single-instance hook resolves Application.Current as ISingletonApplication. App implements it,
 * so a second launch's arguments reach App.OnOtherInstanceStarting.
 */
using System;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.ReactiveUI;
using Avalonia.X11;
using Sytazo.AppHosting;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.AppHosting.Extensions.SingletonApplication;
using DotNetCampus.Logging;
using static JalviRa.Apis.Esb;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Apis.Services.Foundation.FridayConfig;
using JalviRa.Framework.Hosting;
using JalviRa.Framework.Ioc;
using JalviRa.Localizations;
using JalviRa.Startup;
using JalviRa.UI;
using AppBuilderExtensions = JalviRa.Apis.Services.Foundation.FridayConfig.AppBuilderExtensions;

namespace JalviRa;

/// <summary>
/// 程序入口点类，包含 <see cref="Main"/> 方法。
/// </summary>
internal static class Program
{
    /// <summary>
    /// 程序入口点，将被操作系统启动调用。
    /// </summary>
    /// <param name="args">操作系统传递的命令行参数。</param>
    [STAThread]
    public static int Main(string[] args) => BuildAvaloniaApp()
        .UseGeneratedEasiStyleLogger(false, builder =>
        {
            // Lowers the log level to Trace only when ShowDetailedLog is set in the debug
            // configuration; otherwise the logger keeps its default level.
            if (AppConfigurator.Of<DebugConfiguration>().ShowDetailedLog)
            {
                builder.WithLevel(LogLevel.Trace);
            }
        })
        // 启动框架
        .StartWithClassicDesktopLifetime(args);

    /// <summary>
    /// 配置 Avalonia。
    /// </summary>
    /// <returns>一个 Avalonia 应用程序构建器。</returns>
    public static AppBuilder BuildAvaloniaApp() => AppBuilder
        .Configure<App>()
        .UsePlatformDetect().ConfigDefaultFont() // 配置时区分平台
        .UseCompiledLang()
        .With(new X11PlatformOptions { RenderingMode = new[] { X11RenderingMode.Software } })

        #region 依赖注入
        .UseContainer(options =>
        {
            // Registers the container manager, then the static and app-lifetime services on the
            // same options.
            options.AddContainerManager();
            options.AddStaticServices()
                    .AddAppLifeTimeServices();
        })
        #endregion

        .UseSingletonApplication<ISingletonApplication>(new("com.seewo.jalvira.singleton.v1.0") { ActivateMainWindow = false }, ()=>global::Avalonia.Application.Current as ISingletonApplication)
        .UseMainWindow<MainWindow>(
            builder => builder.WhenShown(builder =>
            {
                // Applied only once the main window has been shown: unhandled exceptions are
                // caught and a container scoped to that window is used.
                builder
                    .CatchUnhandledExceptions()
                    .UseWindowScopedContainer();
            }))
        .UseInfoCollection(new InfoCollectionBuilder()
            .AddCommonEventProperties(new CommonEventProperties())
            .AddCommonEventProperties(SideBarProperties.Instance.GetCommonProperties())
        )
        .UseReactiveUI();
}
