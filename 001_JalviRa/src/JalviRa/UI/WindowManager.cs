/*
 * Owns the hidden main window and the list of side toggle windows, and rebuilds that list whenever
 * the screens, the display info or the primary screen change. The constructor creates the main
 * window and subscribes to its first DataContextChanged, to primary-screen changes and to system
 * events. The first DataContext change updates display info and then runs the first refresh.
 * RefreshSideBarWindows runs on the UI thread: it closes the old windows, asks ScreensAdapter for
 * placements, creates the new windows and builds a new AppWindowShowHideManager over them. A
 * version counter lets a later refresh overrule an earlier one that is still waiting for display
 * info.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Platform;
using Avalonia.Threading;
using Sytazo.Linq;
using DotNetCampus.Logging;
using static JalviRa.Apis.Esb;
using JalviRa.Apis.Services.MultiScreen;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.UI.SideBars.Views;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.UI.Utils;
using JalviRa.Utils;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace JalviRa.UI;

public class WindowManager : IWindowManager
{
    /// <summary>
    /// 管理App所有窗口的显示与隐藏
    /// </summary>
    private AppWindowShowHideManager? _windowShowHideManager;

    private readonly MainWindow _contentWindow;
    private readonly List<SideToggleWindow> _sideToggleWindows = new();
    /// <summary>
    /// Incremented at the start of each refresh and compared again after the await, so that only
    /// the newest refresh creates windows.
    /// </summary>
    private int _refreshVersion;

    public WindowManager()
    {
        _contentWindow = new MainWindow();
        _contentWindow.DataContextChanged += ContentWindowOnDataContextChanged;
        MultiScreensDisplayInfoHelper.PrimaryScreenChanged += MultiScreensDisplayInfoHelper_PrimaryScreenChanged;
        InitSystemEvents(_contentWindow);
    }

    /// <summary>
    /// Unsubscribes before doing anything else, so only the first DataContext change runs this
    /// setup. Any exception ends the process through FailFast.
    /// </summary>
    async void ContentWindowOnDataContextChanged(object? sender, EventArgs e)
    {
        try
        {
            _contentWindow.DataContextChanged -= ContentWindowOnDataContextChanged;
            // Only the constructor's side effects matter here; the instance itself is discarded.
            MultiScreenManager _ = new();
            await MultiScreensDisplayInfoHelper.UpdateDisplayInfoAsync();

            RefreshSideBarWindows();
        }
        catch (Exception ex)
        {
            Log.Error("ContentWindowOnLoaded error. ShutDown Self!!!!", ex);
            Environment.FailFast("ContentWindowOnLoaded error. ShutDown Self");
        }
    }

    /// <summary>
    /// Stays null until the first RefreshSideBarWindows has finished building it, and is replaced
    /// on every refresh.
    /// </summary>
    public AppWindowShowHideManager WindowShowHideManager => _windowShowHideManager;

    /// <summary>
    /// 一个隐藏的窗口。侧边栏在 Avalonia 中并不需要主窗口，因此我们创建这个隐藏的窗口，如果哪天这个窗口也不需要显示了，就删掉这个窗口
    /// </summary>
    public Window MainWindow => _contentWindow;

    /// <summary>
    /// 如果主显示器有侧边栏（获得焦点），就直接将其显示
    /// </summary>
    /// <param name="isLeft">是否左侧</param>
    public void ShowPrimaryScreenSideSlipBar(bool isLeft)
    {
        // 获取Info
        Screen? primaryScreen = _contentWindow.Screens.Primary;
        if (primaryScreen is not null)
        {
            // Runs on the caller's thread, unlike the show/hide helpers below. It does nothing
            // when no window on the primary screen has the requested side.
            _sideToggleWindows
                .FirstOrDefault(s => s.Screen.Equals(primaryScreen) && s.IsLeft == isLeft)
                ?.ForceShowMainWindow();
        }
        else
        {
            Log.Warn($"ShowPrimaryScreenSideSlipBar failed: Primary screen is null.");
        }
    }

    public Screen? GetCurrentMonitor()
    {
        return MainWindow.SafeGetScreen();
    }

    public void ShowSideBarWindows()
    {
        // The work is posted to the UI thread and not awaited, so this returns before any window
        // changes state.
        Dispatcher.UIThread.InvokeAsync(() => _sideToggleWindows.ForEach(s => s.Show()));
    }

    public void HideSideBarWindows()
    {
        Dispatcher.UIThread.InvokeAsync(() => _sideToggleWindows.ForEach(s => s.Hide()));
    }

    public void ShowNonPrimarySideBarWindows()
    {
        _ = Dispatcher.UIThread.InvokeAsync(() =>
        {
            Screen? primaryScreen = _contentWindow.Screens.Primary;
            if (primaryScreen is not null)
            {
                // Windows on the primary screen are left untouched; only windows on other screens
                // are shown.
                _sideToggleWindows.Where(s => !s.Screen.Equals(primaryScreen)).ForEach(s => s.Show());
            }
            else
            {
                Log.Warn($"ShowNonPrimarySideBarWindows failed: Primary screen is null.");
            }
        });
    }

    public void HideNonPrimarySideBarWindows()
    {
        _ = Dispatcher.UIThread.InvokeAsync(() =>
        {
            Screen? primaryScreen = _contentWindow.Screens.Primary;
            if (primaryScreen is not null)
            {
                _sideToggleWindows.Where(s => !s.Screen.Equals(primaryScreen)).ForEach(s => s.Hide());
            }
            else
            {
                Log.Warn($"ShowNonPrimarySideBarWindows failed: Primary screen is null.");
            }
        });
    }

    public void RefreshSideBarWindows()
    {
        _ = Dispatcher.UIThread.InvokeAsync(async () =>
        {
            try
            {
                var version = ++_refreshVersion;
                // 保留当前 Y 位置，用于刷新后恢复
                var lastScaleY = _sideToggleWindows.FirstOrDefault()?.ScaleY;

                // Closing is unsubscribed before Close, otherwise SideToggleWindowOnClosing would
                // cancel the close.
                _sideToggleWindows.ForEach(UnregisterAndCloseWindow);
                _sideToggleWindows.Clear();

                // 非常非常特殊的逻辑：如果第一次获取 DisplayInfos 的值，没有获取到，就一直获取。
                var infos = await EnsureGetDisplayInfosAsync();
                // A newer refresh began during the await and now owns the list, so this one
                // returns without creating windows.
                if (version != _refreshVersion)
                {
                    return;
                }
                infos.ForEach(i => { CreateAndShowWindow(i, lastScaleY); });

                // A snapshot array of the new windows backs a fresh manager; the previous manager
                // is dropped.
                _windowShowHideManager = new AppWindowShowHideManager(_contentWindow, ImmutableCollectionsMarshal.AsImmutableArray(_sideToggleWindows.ToArray()));
            }
            catch (Exception e)
            {
                Log.Error($"RefreshSideBarWindows failed. Shutdown Self!!!!!", e);
                // Any failure while rebuilding the windows terminates the process.
                Environment.FailFast($"RefreshSideBarWindows failed. Shutdown Self. Exception: {e}");
            }
        });
    }

    /// <summary>
    /// 确保获取到的 DisplayInfo 是非空值
    /// </summary>
    private async Task<IReadOnlyList<SideBarDisplayInfo>> EnsureGetDisplayInfosAsync()
    {
        var result = GetDisplayInfos();
        // ScreensAdapter returns at least one entry on every path, so an empty list here means it
        // threw. The call is retried every 200 ms with no limit, and the refresh waits until one
        // succeeds.
        while (result.Count == 0)
        {
            // 休息一会
            await Task.Delay(200);
            // 再尝试获取一次
            result = GetDisplayInfos();
        }

        return result;
    }

    public void ShowToastWindow(string tip, TipColor color = TipColor.Blue, Screen? monitor = null)
    {
        _ = Dispatcher.UIThread.InvokeAsync(() =>
        {
            // Each call creates a new toast window; a null monitor is passed through to
            // ToastWindow as is.
            var toastWindow = new ToastWindow(tip, color, monitor);
            toastWindow.Show();
        });
    }

    /// <summary>
    /// 创建侧边栏窗口
    /// </summary>
    private void CreateAndShowWindow(SideBarDisplayInfo info, double? initialScaleY = null)
    {
        Log.Info($"[App] 创建侧边栏窗口: {info.Location} {info.Screen.DisplayName} rect:{info.Screen.Bounds} scaling:{info.Screen.Scaling} initialY:{initialScaleY}");
        // Both sets two flags, so it yields two windows on the same screen: Left first, then
        // Right.
        if (info.Location.HasFlag(SideBarLocation.Left))
        {
            var sideBarWindow = new SideToggleWindow(HorizontalAlignment.Left, info.Screen, initialScaleY);
            sideBarWindow.Closing += SideToggleWindowOnClosing;
            RegisterAndShowWindow(sideBarWindow);
        }

        if (info.Location.HasFlag(SideBarLocation.Right))
        {
            var sideBarWindow = new SideToggleWindow(HorizontalAlignment.Right, info.Screen, initialScaleY);
            sideBarWindow.Closing += SideToggleWindowOnClosing;
            RegisterAndShowWindow(sideBarWindow);
        }
    }

    /// <summary>
    /// 取消注册并关闭窗口
    /// </summary>
    private void UnregisterAndCloseWindow(SideToggleWindow sideToggleWindow)
    {
        sideToggleWindow.Closing -= SideToggleWindowOnClosing;
        sideToggleWindow.Close();
    }

    /// <summary>
    /// 侧边窗口只在应用或系统关闭时允许关闭，其他情况下取消关闭
    /// </summary>
    private void SideToggleWindowOnClosing(object? sender, WindowClosingEventArgs e)
    {
        Log.Info($"[App] SideToggleWindowOnClosing: {sender} {e.CloseReason}");
        // Only application or OS shutdown may close a side window; any other reason, such as a
        // user close, is cancelled.
        bool isCloseReasonAllow = e.CloseReason switch
        {
            WindowCloseReason.ApplicationShutdown => true,
            WindowCloseReason.OSShutdown => true,
            _ => false,
        };
        if (!isCloseReasonAllow)
        {
            e.Cancel = true;
        }
    }

    /// <summary>
    /// 注册侧边栏窗口，并显示它
    /// </summary>
    private void RegisterAndShowWindow(SideToggleWindow sideBarWindow)
    {
        _sideToggleWindows.Add(sideBarWindow);
        // The flag is never reset, so across all refreshes only the first window ever registered
        // reports the startup time.
        if (_reportStartTimeFlag)
        {
            _reportStartTimeFlag = false;
            sideBarWindow.Loaded += SideBarWindowOnLoaded;
        }
        sideBarWindow.Show();
    }

    /// <summary>
    /// 防止重复汇报
    /// </summary>
    private bool _reportStartTimeFlag = true;

    /// <summary>
    /// 当侧边栏窗口加载完成时，向 UDI 汇报时间
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SideBarWindowOnLoaded(object? sender, RoutedEventArgs e)
    {
        if (sender is SideToggleWindow sideBarWindow)
        {
            // Detaches itself so that reloading the same window does not report again.
            sideBarWindow.Loaded -= SideBarWindowOnLoaded;
        }

        Log.Info("[App] 侧边栏首个窗口加载完成，开始上报应用启动时间。");
        // Unix seconds in UTC. The post is not awaited, and its result and any failure are
        // ignored.
        var timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        _ = Apis.Esb.UdiClient.PostAsync("/v1/seewoIfp/apm/appStartupTime", $$"""
                    {"type": 1, "timestamp":{{timestamp}}, "appName":"residentsidebar"}
                    """);
    }

    private void MultiScreensDisplayInfoHelper_PrimaryScreenChanged(object? sender, EventArgs e)
    {
        RefreshSideBarWindows();
    }

    /// <summary>
    /// 侧边栏程序中需要监听的系统事件
    /// + 会话切换
    /// + 显示状态改变
    /// </summary>
    /// <param name="contentWindow"></param>
    private void InitSystemEvents(Window contentWindow)
    {
        // SessionSwitch is subscribed only on Windows; screen changes are watched on every
        // platform.
        if (OperatingSystem.IsWindows())
        {
            SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
        }

        contentWindow.Screens.Changed += ScreensOnChanged;
    }

    /// <summary>
    /// 监听显示设置变更事件（包括旋转角度、缩放比例、分辨率等）
    /// </summary>
    private void ScreensOnChanged(object? sender, EventArgs e)
    {
        // 显示设置变更后，需要重新更新显示信息
        _ = UpdateDisplayInfoAndRefresh();
    }

    /// <summary>
    /// 更新显示信息并刷新侧边栏窗口
    /// </summary>
    private async Task UpdateDisplayInfoAndRefresh()
    {
        // If UpdateDisplayInfoAsync throws, the refresh is skipped and the existing windows stay;
        // the refresh handles its own failures on the UI thread.
        try
        {
            Log.Info("检测到系统显示设置变更");
            // 等待显示信息更新完成
            await MultiScreensDisplayInfoHelper.UpdateDisplayInfoAsync();
            Log.Info("更新显示信息完成，刷新侧边栏窗口");
            // 刷新窗口
            RefreshSideBarWindows();
        }
        catch
        {
            // 忽略更新过程中的异常
        }
    }

    [SupportedOSPlatform("windows")]
    private void SystemEvents_SessionSwitch(object? sender, SessionSwitchEventArgs e)
    {
        Log.Info($"检测到系统会话切换 {e.Reason}");
        // Only ConsoleDisconnect ends the process; other reasons such as lock or unlock are just
        // logged.
        if (e.Reason is SessionSwitchReason.ConsoleDisconnect)
        {
            Environment.FailFast("当前用户切换，退出进程");
        }
    }

    /// <summary>
    /// 从 ScreensAdapter 中获取 DisplayInfo ，并返回
    /// + 如果发生异常，将会返回空集合
    /// </summary>
    private IReadOnlyList<SideBarDisplayInfo> GetDisplayInfos()
    {
        // Exceptions become an empty array, which EnsureGetDisplayInfosAsync treats as a signal to
        // retry.
        try
        {
            // 只在显示模式被改变，以及程序初始化的时候会被调用。
            return ScreensAdapter.GetDisplayInfos(_contentWindow);
        }
        catch (Exception e)
        {
            Log.Error("GetDisplayInfos failed", e);
            return Array.Empty<SideBarDisplayInfo>();
        }
    }
}
