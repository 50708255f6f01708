/*
 * Finishes desktop start-up after the framework loads. In design mode it only creates a bare main
 * window. Otherwise it runs device checks and the update and startup services on a background
 * task, takes the main window from the window manager and passes any command-line arguments to the
 * handler. It may then show the user experience plan prompt, hide the Android side bar, start the
 * screen perception IPC server and schedule a working-set trim. The Exit handler disposes the IPC
 * server and ends the process. Arguments from a later-started instance go to the same command-line
 * handler.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.AppHosting.Extensions.SingletonApplication;
using DotNetCampus.Logging;
using JalviRa.Apis;
using static JalviRa.Apis.Esb;
using JalviRa.Apis.Services.EasiScreenPerception;
using JalviRa.Apis.Services.Helper;
using JalviRa.Apis.Services.OTA;
using JalviRa.CommandLines;
using JalviRa.UI;
using JalviRa.UI.Settings.Abroad;
using JalviRa.UI.SideBars.ViewModels;
using JalviRa.Utils;
using TabTip.Avalonia;

namespace JalviRa;

/// <summary>
/// 定义应用程序在 Avalonia 应用程序框架内的行为。
/// </summary>
public class App : Application, ISingletonApplication
{
    /// <summary>
    /// Shared by start-up and exit: started at the end of non-design start-up and disposed in the
    /// Exit handler.
    /// </summary>
    private readonly ScreenPerceptionIpcServer _screenPerceptionIpcServer = new();

    /// <summary>
    /// <see cref="App"/> 类的默认构造函数。
    /// </summary>
    public App()
    {

    }

    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        // 加载软键盘
        TabTipManager.Integrate();

        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            desktop.ShutdownMode = ShutdownMode.OnMainWindowClose; // 如果取默认值 OnLastWindowClosed，则鲸鹏雨燕等平板机型会出现事件栏隐藏后无法重新显示的问题，原因未知。
            // The main window is assigned below but not shown automatically at start-up.
            desktop.ShowMainWindowAtStartup = false;

            desktop.Exit += (sender, args) =>
            {
                _screenPerceptionIpcServer.Dispose();
                // Forces the process to end with code 0 once the IPC server is disposed, so
                // leftover threads cannot keep it alive.
                Environment.Exit(0);
            };

            if (Design.IsDesignMode)
            {
                desktop.MainWindow = new MainWindow();
            }
            else
            {
                // Runs on a thread-pool thread so the window set-up below does not wait for it.
                // The pen-type initialisation is not awaited, so it may still be running when the
                // startup processor initialises.
                Task.Run(() =>
                {
                    HardwareRecognizer.CheckDevice();
                    Container.Current.EnsureGet<UpdateProvider>();
                    new DoubleColorPenHelper().InitDoubleColorPenTypeAsync();

                    // 启动时处理
                    Container.Current.EnsureGet<Apis.Services.Apps.StartupProcessor.IAppStartupProcessor>().Initialize();
                });

                desktop.MainWindow = ((MainWindow)Container.Current.EnsureGet<Apis.Services.SideBarActions.IWindowManager>().MainWindow).WithYieldInitialization();

                // 处理命令行参数
                var args = Environment.GetCommandLineArgs();
                // Element 0 from GetCommandLineArgs is the executable path, so a launch without
                // extra arguments skips the handler.
                if (args.Length > 1)
                {
                    CommandLinesHandler.Handle(args.Skip(1).ToArray());
                }

                // 添加用户体验计划相关处理
                if (OperatingSystem.IsWindows() && ClientEdition.Current.FeatureSwitches.UserExperiencePlanEnabled)
                {
                    UserExperiencePlanHelper.InitCommonConfig(); // 为了兼顾用户体验计划配置，所以需要将体验计划后置到主窗体加载以加载完应用组件
                    // 体验计划确认弹窗
                    var winFamily = Process.GetProcessesByName("WinFamily");
                    // Shown only when no WinFamily process is running and this is the device's
                    // first run. The flag is cleared right after showing, so later launches skip
                    // the prompt.
                    if (!winFamily.Any() && AppConfigurator.Of<MainConfiguration>().FirstRunOnThisDevice)
                    {
                        new UserExperiencePlanWindow(false).Show();
                        AppConfigurator.Of<MainConfiguration>().FirstRunOnThisDevice = false;
                    }
                }

                AndroidSideBarHelper.Instance.HideAndroidSideBar();

                _screenPerceptionIpcServer.StartServer();

                // 启动 10 秒后执行一次内存缩减
                if(OperatingSystem.IsWindows())
                {
                    // Fire-and-forget: after 10 seconds the process asks Windows to trim its
                    // working set, and the result is ignored.
                    Task.Delay(TimeSpan.FromSeconds(10)).ContinueWith(_ => Lsj.Util.Win32.Kernel32.EmptyWorkingSet(Lsj.Util.Win32.Kernel32.GetCurrentProcess()));
                }
            }
        }

        base.OnFrameworkInitializationCompleted();
    }

    /// <summary>
    /// Logs the new instance's arguments joined by spaces, then hands them to the handler as given.
    /// Unlike start-up, no leading element is skipped here.
    /// </summary>
    public void OnOtherInstanceStarting(OtherInstanceStartingInfo info)
    {
        Log.Info($"[App] OtherInstanceStarting {string.Join(' ', info.CommandLineArgs.ToArray())}");
        CommandLinesHandler.Handle(info.CommandLineArgs.ToArray());
    }
}
