/*
 * Hosts the sidebar window, which slides a scaled root layout in and out from the left or right
 * edge of a screen. It refuses to minimize or to close at the user's request, and it hides itself
 * when it loses activation with no owned windows, or when a tap lands outside the simple-mode
 * view. Public show and hide go through the window manager's show/hide manager, whose
 * MainWindowState is read back as AnimatedState; ShowAnimatedly and HideAnimatedly run the slide,
 * move the observation view between the simple and standard views, and raise
 * IsSideBarVisibleChanged. On Linux it asks for activation through an X11 client message and
 * forces a hide when the window is unmapped while still tracked as Shown. Startup time and
 * sidebar-open context are reported as events.
 */
using System.Diagnostics;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Threading;
using Sytazo;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Linq;
using Sytazo.Net.WebServices.EventReport.Models;
using Sytazo.X11;
using Sytazo.X11.Structs;
using DotNetCampus.Logging;
using JalviRa.Apis;
using JalviRa.Apis.Services.DeviceInformation;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Framework.Hosting;
using JalviRa.UI.Core;
using JalviRa.UI.SideBars.ViewModels;
using JalviRa.UI.SideBars.Views;
using JalviRa.UI.SideBars.Views.Core;
using JalviRa.UI.SideBars.Views.SideModules;
using JalviRa.UI.Utils;
using JalviRa.Utils;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI;

public partial class MainWindow : Window, ISideBarService
{
    /// <summary>
    /// Slides RootLayout horizontally; the start and end offsets come from
    /// GetTransitionActualWidth.
    /// </summary>
    private readonly TranslateXAnimator _animation;
    /// <summary>
    /// Press position in unscaled layout coordinates, kept so the release handler can hit-test it
    /// and measure how far the pointer moved.
    /// </summary>
    private Point _pressedPoint;
    private EasiObservationView? _easiObservationView;
    /// <summary>
    /// Given to the observation view only when it is placed in the standard view.
    /// </summary>
    private readonly SolidColorBrush _observationBackgroundBrush = new(Color.FromArgb(255, 44, 48, 56));

    public MainWindow()
    {
        InitializeComponent();
        _animation = new TranslateXAnimator(RootLayout);
        this.WatchActivationChanged(OnActivationChanged);
        ((SideBarServiceProxy)Container.Current.EnsureGet<ISideBarService>()).UpdateRealService(this);
        Loaded += OnLoaded;
        DataContextChanged += OnDataContextChanged;

        // 不可缩小
        this.GetObservable(WindowStateProperty).Subscribe(OnWindowStateChanged);

        // Tunnel routing lets the grid see presses and releases before its children can handle
        // them.
        SimpleModeGrid.AddHandler(PointerPressedEvent, SimpleModeGridOnPointerPressed, RoutingStrategies.Tunnel, false);
        SimpleModeGrid.AddHandler(PointerReleasedEvent, SimpleModeGridOnPointerReleased, RoutingStrategies.Tunnel, false);

        // Tunnel handler on the whole window, so setting Handled here stops the release before any
        // child content receives it.
        AddHandler(PointerReleasedEvent, MainWindowOnPointerReleased, RoutingStrategies.Tunnel, false);
    }

    /// <summary>
    /// Setting Normal as soon as the state observable reports Minimized keeps the sidebar from
    /// staying minimized.
    /// </summary>
    private void OnWindowStateChanged(WindowState state)
    {
        if (state == WindowState.Minimized)
        {
            // 不可缩小
            WindowState = WindowState.Normal;
        }
    }

    protected override void OnClosing(WindowClosingEventArgs e)
    {
        Log.Info($"[App] MainWindow Closing: {e.CloseReason}");
        base.OnClosing(e);

        // Only application or OS shutdown may close the window; any other reason, such as a user
        // close, is cancelled after base handling.
        if (e.CloseReason is not WindowCloseReason.ApplicationShutdown and not WindowCloseReason.OSShutdown)
        {
            // 在用户行为下，不允许关闭窗口
            e.Cancel = true;
        }
    }

    private void SimpleModeGridOnPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        // Dividing by ChildrenScale puts the point in the layout's unscaled space, the same space
        // used for the release point.
        _pressedPoint = e.GetPosition(this) / RootLayout.ChildrenScale;
    }

    private void SimpleModeGridOnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        // Subtracting the view's left edge gives X in the simple-mode view's own coordinates; Y is
        // used unchanged.
        var actualPoint = new Point(_pressedPoint.X - SimpleModeView.Bounds.Left, _pressedPoint.Y);
        var hitTest = SimpleModeView.InputHitTest(actualPoint);
        Log.Info($"SimpleModeViewOnPointerReleased: PressedPoint={_pressedPoint}, actualPoint:{actualPoint}, HitTest={hitTest}, IsVisible={SimpleModeGrid.IsVisible}");

        // A null hit test means the press landed on empty grid area rather than on the view's
        // content.
        if (SimpleModeGrid.IsVisible && hitTest == null)
        {
            var releasedPoint = e.GetPosition(this) / RootLayout.ChildrenScale;
            // Counts as a tap only if movement stays under 5 on both axes: press (100,200) and
            // release (103,198) hides, release (110,200) does not.
            if (Math.Abs(releasedPoint.X - _pressedPoint.X) < 5 && Math.Abs(releasedPoint.Y - _pressedPoint.Y) < 5)
            {
                _ = HideAsync();
            }
        }
    }

    private void MainWindowOnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        // When the edition requires detection and the hardware check fails, every release opens
        // activation and is marked handled, blocking the click.
        if (ClientEdition.Current.FeatureSwitches.NeedDetectSytazoOps && !HardwareRecognizer.IsSytazoOps)
        {
            UI.Settings.Abroad.Activation.ActivationHelper.OpenActivation();
            e.Handled = true;
        }
    }

    /// <summary>
    /// Refreshes data each time DataContext becomes a MainViewModel; any other value, including
    /// null, is ignored.
    /// </summary>
    private async void OnDataContextChanged(object? sender, EventArgs e)
    {
        if (DataContext is not MainViewModel viewModel)
        {
            return;
        }

        await viewModel.RequestToUpdateDataAsync();
    }

    private void OnLoaded(object? sender, RoutedEventArgs e)
    {
        Log.Debug("[App] MainWindow Loaded");
        // The unmap listener is registered only on Linux, and only when a platform handle is
        // available.
        if (OperatingSystem.IsLinux())
        {
            var platformHandle = TopLevel.GetTopLevel(this)?.TryGetPlatformHandle();
            if (platformHandle is not null)
            {
                WindowHideListener.RegisterWindowHide(this, OnWindowUnmapNotify);
            }
            else
            {
                Log.Warn("[App] Get MainWindow handle failed.");
            }
        }
    }

    /// <summary>
    /// Deactivation hides the sidebar unless it owns other windows, so moving focus to an owned
    /// dialog leaves it open.
    /// </summary>
    private void OnActivationChanged(bool isActivated)
    {
        if (isActivated)
        {
            Log.Debug("[App] MainWindow delay activated.");
            return;
        }

        if (OwnedWindows.Count > 0)
        {
            Log.Debug("[App] MainWindow delay deactivated, but has owned windows, ignore.");
            return;
        }

        Log.Debug("[App] MainWindow delay deactivated, hide.");
        HideAsync();
    }

    /// <summary>
    /// Starts deferred initialization and startup-time reporting without awaiting either, and
    /// returns this for chaining.
    /// </summary>
    public MainWindow WithYieldInitialization()
    {
        _ = YieldInitialization();
        _ = LogStartupTime();
        return this;
    }

    private async Task YieldInitialization()
    {
        // The 1 ms delay lets the caller continue before InternalUseAfterShown runs.
        await Task.Delay(1);

        // 初始化数据
        Log.Debug("[App] MainWindow ViewModel Initializing");
        ApplicationWindowInitializer.InternalUseAfterShown(this);
        Log.Debug("[App] MainWindow ViewModel Initialized");
    }

    /// <summary>
    /// Reports boot and launch durations only on the first launch after a boot, and returns early
    /// when no Xorg process exists. Both durations are truncated to whole milliseconds, so 12.3456
    /// s becomes "12345".
    /// </summary>
    internal static async Task LogStartupTime()
    {
        var xServerProcess = Process.GetProcessesByName("Xorg").FirstOrDefault();
        if (xServerProcess is null)
        {
            return;
        }

        // All three timestamps are taken before the first await, so later delays do not lengthen
        // the reported durations.
        var nowTime = DateTime.UtcNow;
        var x11StartTime = xServerProcess.StartTime.ToUniversalTime();
        var processStartTime = Process.GetCurrentProcess().StartTime.ToUniversalTime();

        await Task.Yield();
        var loadedTimeFilePath = Path.Join(Esb.Path.ApplicationDataFolder, "loaded_time");

        var loadedTime = default(DateTime);
        // The stamp is written without a zone, so AssumeUniversal reads it back as the UTC value
        // it was.
        var hasLoadedTime = File.Exists(loadedTimeFilePath)
                            && DateTime.TryParse(await File.ReadAllTextAsync(loadedTimeFilePath), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out loadedTime);

        if (hasLoadedTime)
        {
            var uptimeProcess = Process.Start(new ProcessStartInfo("uptime", "-s")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // uptime -s prints local boot time, hence AssumeLocal. For a boot at 08:00 with a
            // stamp at 09:30, the boot is earlier and nothing is reported. A later boot, a failed
            // start or unparsable output falls through to the report.
            if (uptimeProcess is not null
                && DateTime.TryParse(await uptimeProcess.StandardOutput.ReadToEndAsync(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var bootTime)
                && bootTime.ToUniversalTime() < loadedTime.ToUniversalTime())
            {
                // 这次不是关机后第一次启动，无需计算开机时间
                return;
            }
        }

        // 埋点
        Apis.Services.Foundation.FridayConfig.EventReportAction.ReportEvent("base_startup_time",
            new EventParamDictionary(
                ("booting_time", ((int)(nowTime - x11StartTime).TotalMilliseconds).ToString(CultureInfo.InvariantCulture)),
                ("app_startup_time", ((int)(nowTime - processStartTime).TotalMilliseconds).ToString(CultureInfo.InvariantCulture))));

        // Stamping after the report makes later launches in the same boot find a stamp newer than
        // the boot time and skip.
        await File.WriteAllTextAsync(loadedTimeFilePath, nowTime.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Read from the window manager on every access; the show path uses it to do nothing when
    /// already Shown or Showing.
    /// </summary>
    public MainWindowAnimatedState AnimatedState => Container.Current.EnsureGet<IWindowManager>().WindowShowHideManager.MainWindowState;

    public async Task ShowAtAlignmentAndPosition(Screen screen, HorizontalAlignment alignment, double relativeY)
    {
        Log.Debug("[App] MainWindow Show Start");

        // 检查是否已经显示
        if (AnimatedState is not (MainWindowAnimatedState.Shown or MainWindowAnimatedState.Showing))
        {
            Log.Info($"[App] MainWindow Show on {screen.DisplayName}, {screen.Bounds}");
            RootLayout.UpdateScaledLayout();
            // Alignment decides which side the slide comes from, since GetTransitionActualWidth
            // negates the width for Left.
            HorizontalAlignment = alignment;
            var p = this.CalculateAlignedPosition(screen, alignment);
            // Subtracts half the window height in physical pixels from relativeY: relativeY 600,
            // Height 400, Scaling 1.5 gives 600 - 300 = 300.
            Position = new PixelPoint(p.X, this.CalculateAlignedPositionYByRelativeY(screen, (int)(relativeY - Height * screen.Scaling / 2)));

            // Activate is called right after starting the show, without waiting for it.
            Container.Current.EnsureGet<IWindowManager>().WindowShowHideManager.ShowMainWindow();
            Activate();

            if (OperatingSystem.IsLinux())
            {
                // 打开一个与显示服务器的会话
                var openDisplay = X11.XOpenDisplay(null);
                // Both null-forgiving operators assume the window already has a platform handle at
                // this point.
                var sideToolIntPtr = TopLevel.GetTopLevel(this)!.TryGetPlatformHandle()!.Handle;
                // 获取显示出来的窗口的 atom 标识
                var xClientMessageAtom = X11.XInternAtom(openDisplay, "_NET_ACTIVE_WINDOW", false);
                // 声明一个事件，用于发送和标识窗口状态更改
                var ev = new XEvent();
                // 设置事件类型为客户端事件
                ev.xclient.type = (int)XEventName.ClientMessage;
                // 发送此事件
                ev.xclient.send_event = true;
                // 设置此事件为更改窗口状态事件
                ev.xclient.message_type = xClientMessageAtom;
                // 以 32 位发送此事件
                ev.xclient.format = 32;
                // 声明此事件作用于侧边栏窗口
                ev.xclient.window = sideToolIntPtr;
                // 设置此事件为以激活窗口方式更改窗口状态
                ev.xclient.data.l0 = 2;
                // 发送此事件
                _ = X11.XSendEvent(openDisplay, sideToolIntPtr, false, X11.SubstructureNotifyMask | X11.SubstructureRedirectMask, ref ev);
                // Flushing sends the queued event before the connection is closed; a new display
                // connection is opened and closed on every show.
                _ = X11.XFlush(openDisplay);
                _ = X11.XCloseDisplay(openDisplay);
            }

            Log.Debug("[App] MainWindow Shown");
            // Data is refreshed only for a MainViewModel context, and the open event is reported
            // afterwards without being awaited.
            if (DataContext is MainViewModel)
            {
                await this.EnsureDataContext<MainViewModel>().RequestToUpdateDataAsync();
            }

            _ = ReportSideBarStartClickAsync();
        }

        return;

        // Collects the side, the screen, the mode and whether a school name, desktop files or
        // processes exist, then sends them as "sidebar_start_click"; the school-name check awaits
        // the lookup.
        async Task ReportSideBarStartClickAsync()
        {
            var viewModel = DataContext as MainViewModel;
            var hasSchoolName = viewModel is not null
                                && (await viewModel.Locator.EnsureGet<SchoolInfoManager>().GetSchoolInfoAsync()).Value is not null;
            var hasFile = DataContext is MainViewModel { DesktopFiles.DesktopFiles.IsDefaultOrEmpty: false };
            var hasProcess = DataContext is MainViewModel { ProcessManager.Processes.Count: > 0 };

            Apis.Services.Foundation.FridayConfig.EventReportAction.ReportEvent("sidebar_start_click", new EventParamDictionary(
                ("sidebar_location", HorizontalAlignment is HorizontalAlignment.Left ? "左侧" : "右侧"),
                ("screen_position", GetScreenPosition(screen.Bounds.X)),
                ("if_school_name", hasSchoolName ? "是" : "否"),
                ("sidebar_set_mode", (DataContext as MainViewModel)?.SimpleMode.IsSimpleMode is true ? "极简" : "常规"),
                ("if_file", hasFile ? "是" : "否"),
                ("if_process", hasProcess ? "是" : "否")));
        }
    }

    /// <summary>
    /// Classifies by the monitor's left edge: with the primary screen spanning 0..1920, -1920 is
    /// left, 1920 is right and 0 is main. With no primary screen the comparison is false, so the
    /// result is main.
    /// </summary>
    private string GetScreenPosition(double monitorLeft)
    {
        if (monitorLeft < 0)
        {
            return "左屏";
        }

        if (monitorLeft >= Screens.Primary?.Bounds.Right)
        {
            return "右屏";
        }

        return "主屏";
    }

    /// <summary>
    /// Hides Window.Show, so calls made through a MainWindow reference animate in; base.Show is
    /// still used inside ShowAnimatedly.
    /// </summary>
    public void Show()
    {
        _ = ShowAnimatedly();
    }

    /// <summary>
    /// Goes through the show/hide manager, unlike Show, which animates directly.
    /// </summary>
    public async Task ShowAsync()
    {
        await Container.Current.EnsureGet<IWindowManager>().WindowShowHideManager.ShowMainWindow();
    }

    /// <summary>
    /// The observation view and scaled layout are prepared before the window appears. It then
    /// slides from the off-screen offset to 0, for example from 120 to 0. Click-through and the
    /// visibility event are set only after the slide finishes.
    /// </summary>
    public async Task ShowAnimatedly()
    {
        UpdateEasiObservationView(true);
        RootLayout.UpdateScaledLayout();
        X11WindowPropertiesBugFix.FixRestoreWindowProperties(this);
        base.Show();
        await _animation.TranslateAsync(GetTransitionActualWidth(), 0);
        UpdateClickThrough();
        ReportVisibleChanged(true);
    }

    public void Hide()
    {
        _ = HideAnimatedly(WindowHideOptions.Default.AnimationDuration);
    }

    public async Task HideAsync(WindowHideOptions? options = null)
    {
        await Container.Current.EnsureGet<IWindowManager>().WindowShowHideManager.HideMainWindow(options ?? WindowHideOptions.Default);
    }

    public void ShowSideToggleWindows()
    {
        Esb.App?.Windows.OfType<SideToggleWindow>().ForEach(w => w.ShowAnimatedly());
    }

    public void HideSideToggleWindows()
    {
        Esb.App?.Windows.OfType<SideToggleWindow>().ForEach(w => w.HideAnimatedly());
    }

    /// <summary>
    /// Closes the apps view, hides observation and collapses the QR codes before sliding out. It
    /// then waits one more full duration before resetting the mini app view, hiding the window and
    /// raising the event.
    /// </summary>
    public async Task HideAnimatedly(TimeSpan duration)
    {
        UICommands.HideAllAppsView?.Execute(null);
        UpdateEasiObservationView(false);
        HideExpandedQrCode();
        await _animation.TranslateAsync(0, GetTransitionActualWidth(), duration);
        await Task.Delay(duration);
        UICommands.ResetMiniAppView?.Execute(null);
        base.Hide();
        ReportVisibleChanged(false);
    }

    /// <summary>
    /// Width of the active mode grid times ChildrenScale, negated for Left: width 80 at scale 1.5
    /// gives -120 on the left and 120 on the right. Without a MainViewModel that has SimpleMode it
    /// returns 0, so the slide does not move.
    /// </summary>
    private double GetTransitionActualWidth()
    {
        if (DataContext is MainViewModel { SimpleMode: var simpleModeViewModel } && simpleModeViewModel is not null)
        {
            var width = simpleModeViewModel.IsSimpleMode
                ? SimpleModeGrid.Width
                : StandardModeGrid.Width;
            return (HorizontalAlignment == HorizontalAlignment.Left ? -width : width) * RootLayout.ChildrenScale;
        }

        return 0;
    }

    /// <summary>
    /// Keeps ClientSize, Width and Height equal, so later uses of Height, such as the show-position
    /// math, match the layout's size.
    /// </summary>
    private void RootLayout_UpdateClientSize(Size clientSize)
    {
        ClientSize = clientSize;
        Width = clientSize.Width;
        Height = clientSize.Height;
    }

    #region ISideBarService

    SideBarAlignment ISideBarService.CurrentAlignment => HorizontalAlignment.ToSideBarAlignment();

    public event ValueChangedEventHandler<bool>? IsSideBarVisibleChanged;

    /// <summary>
    /// The old value is taken as the negation of the new one, so every event reports a flip even if
    /// called twice in the same direction.
    /// </summary>
    private void ReportVisibleChanged(bool isVisible)
    {
        IsSideBarVisibleChanged?.Invoke(this, new ValueChangeEventArgs<bool>(!isVisible, isVisible));
    }

    #endregion

    #region EasiObservation

    /// <summary>
    /// Exceptions are caught here because this async void method is never awaited. If the
    /// configuration changed at runtime, it is initialized again before the install and need checks
    /// run. The single cached view is removed from the other mode view before being added to the
    /// active one, so it never has two parents. If observation is not installed or not needed, it
    /// is marked as not running and detached from both views.
    /// </summary>
    private async void UpdateEasiObservationView(bool isShow)
    {
        try
        {
            if (!ClientEdition.Current.FeatureSwitches.ShowEasiObservation)
            {
                return;
            }

            if (DataContext is MainViewModel viewModel)
            {
                if (!EasiObservationHelper.NeedShowEasiObservation)
                {
                    // 动态修改过配置，需要重新 initialize
                    await viewModel.EasiObservation.InitializeEasiObservation();
                }
                if (EasiObservationHelper.IsEasiObservationInstalled() && EasiObservationHelper.NeedShowEasiObservation)
                {
                    if (isShow)
                    {
                        viewModel.SimpleMode.IsObservationRunning = true;
                        if (_easiObservationView is null)
                        {
                            _easiObservationView = new EasiObservationView(viewModel.EasiObservation);
                        }

                        if (viewModel.SimpleMode.IsSimpleMode)
                        {
                            if (!SimpleModeView.IsEasiObservationViewShown(_easiObservationView))
                            {
                                StandardModeView.RemoveEasiObservationView(_easiObservationView);
                                // 确保新加载的观测视图能匹配当前状态
                                _easiObservationView.IsInSimpleMode = true;
                                SimpleModeView.AddEasiObservationView(_easiObservationView);
                            }
                        }
                        else
                        {
                            if (!StandardModeView.IsEasiObservationViewShown(_easiObservationView))
                            {
                                // 常规模式设置单独背景色
                                _easiObservationView.InnerBackground = _observationBackgroundBrush;
                                SimpleModeView.RemoveEasiObservationView(_easiObservationView);
                                // 确保新加载的观测视图能匹配当前状态
                                _easiObservationView.IsInSimpleMode = false;
                                StandardModeView.AddEasiObservationView(_easiObservationView);
                            }
                        }

                        _easiObservationView?.OnVisible();
                    }
                    else
                    {
                        // On hide, only the simple view is told to hide its observation view; the
                        // standard view keeps it attached, and OnHidden runs either way.
                        if (viewModel.SimpleMode.IsSimpleMode)
                        {
                            SimpleModeView.HideEasiObservationView();
                        }

                        _easiObservationView?.OnHidden();
                    }
                }
                else
                {
                    viewModel.SimpleMode.IsObservationRunning = false;
                    if (_easiObservationView is not null)
                    {
                        SimpleModeView.RemoveEasiObservationView(_easiObservationView);
                        StandardModeView.RemoveEasiObservationView(_easiObservationView);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("UpdateEasiObservationView failed", ex);
        }
    }

    #endregion

    /// <summary>
    /// Collapses both expanded QR codes so the sidebar does not reopen with them enlarged.
    /// </summary>
    private void HideExpandedQrCode()
    {
        if (DataContext is MainViewModel vm)
        {
            vm.EasiObservation.ShowExpandedQrCodeImage = false;
            vm.AiDisplay.ShowExpandedQrCodeImage = false;
        }
    }

    /// <summary>
    /// In simple mode the view sets click-through itself; otherwise the whole window is made to
    /// receive clicks.
    /// </summary>
    private void UpdateClickThrough()
    {
        if (DataContext is MainViewModel { SimpleMode: { IsSimpleMode: true } })
        {
            SimpleModeView.UpdateClickThrough();
        }
        else
        {
            this.SetWindowNonClickThrough();
        }
    }

    /// <summary>
    /// After waiting one default animation duration on the UI thread, a state still at Shown means
    /// the window was unmapped without a hide through the manager. An immediate zero-duration hide
    /// then brings the tracked state back into line.
    /// </summary>
    private void OnWindowUnmapNotify()
    {
        _ = Dispatcher.UIThread.InvokeAsync(ShowHideWindowSecureAsync);

        static async Task ShowHideWindowSecureAsync()
        {
            await Task.Delay(WindowHideOptions.Default.AnimationDuration);
            var windowManager = Container.Current.EnsureGet<IWindowManager>();
            if (windowManager.WindowShowHideManager.MainWindowState == MainWindowAnimatedState.Shown)
            {
                Log.Warn($"[App] MainWindow unmap abnormally, current state: {windowManager.WindowShowHideManager.MainWindowState}. Force hide.");
                windowManager.WindowShowHideManager.HideMainWindow(new WindowHideOptions
                {
                    AnimationDuration = TimeSpan.Zero,
                });
            }
        }
    }
}
