/*
 * Keeps a small topmost window pinned to the left or right edge of a screen. It slides in and out
 * with a translate animation, and a click opens the main window beside it. Any move that shifts it
 * off the aligned X is snapped back, while its vertical place is kept as ScaleY, a fraction of the
 * screen height. Dragging one toggle moves every SideToggleWindow to the same fraction. Each
 * internal position write first unhooks OnPositionChanged and then rehooks it, so the snap-back
 * does not run on the window's own moves.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Interactivity;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.VisualTree;
using DotNetCampus.Logging;
using JalviRa.UI.Utils;
using Avalonia;
using Avalonia.Animation;
using Lsj.Util.Win32;
using Lsj.Util.Win32.Enums;
using JalviRa.Apis;
using JalviRa.Apis.Services.SideBarActions;

namespace JalviRa.UI.SideBars.Views;

public partial class SideToggleWindow : Window
{
    private readonly TranslateXAnimator _animation;
    /// <summary>
    /// May be null, in which case Screen falls back to SafeGetScreen on each access.
    /// </summary>
    private readonly Screen _screen;
    /// <summary>
    /// Applied once in OnLoaded, where it replaces the aligned Y that the constructor set.
    /// </summary>
    private readonly double? _initialScaleY;

    public Screen Screen => _screen ?? this.SafeGetScreen();

    public bool IsLeft => HorizontalAlignment == HorizontalAlignment.Left;

    public SideToggleWindow()
        : this(HorizontalAlignment.Left, null)
    {
    }

    /// <summary>
    /// Vertical position as a fraction of screen height. For example, Y 540 on a 1080-pixel screen
    /// gives 0.5. It stays at 0.5 until the first SetPosition.
    /// </summary>
    public double ScaleY { get; private set; } = 0.5;

    public SideToggleWindow(HorizontalAlignment alignment, Screen? screen, double? initialScaleY = null)
    {
        _screen = screen;

        HorizontalAlignment = alignment;
        _initialScaleY = initialScaleY;
        InitializeComponent();
        InitializeWindowDragMove();

        _animation = new(RootLayout);

        // 必须先设置为置顶状态，因为在 Linux 下，如果新建时不是置顶状态，那么隐藏之后就再也不能弹出来了。
        // 至于为什么把这个设置放在这里，是因为此时恰好已经加载了 Avalonia 的 Window，设置决不会出问题。
        SetTopmost(true);

        RootLayout.UpdateScaledLayout();
        Loaded += OnLoaded;
        Activated += OnActivated;
        Deactivated += OnDeactivated;
        PositionChanged += OnPositionChanged;
        // Minimizing is undone at once, so the edge toggle cannot disappear into the taskbar.
        this.GetObservable(WindowStateProperty).Subscribe(OnWindowStateChanged);

        // 初始化位置
        SetPosition(this.CalculateAlignedPosition(Screen, HorizontalAlignment));
    }

    private void OnWindowStateChanged(WindowState state)
    {
        // 确保窗口不会意外最小化
        if (state == WindowState.Minimized)
        {
            WindowState = WindowState.Normal;
        }
    }

    private void OnPositionChanged(object? sender, PixelPointEventArgs e)
    {
        var expectedPosition = this.CalculateAlignedPosition(Screen, HorizontalAlignment);
        // Only X is compared, so a move that keeps the aligned X is left where it is.
        if (e.Point.X != expectedPosition.X)
        {
            SetPosition(expectedPosition);
        }
    }

    /// <summary>
    /// 更新窗口的垂直位置。
    /// </summary>
    /// <remarks>
    /// 此方法由鼠标拖拽调用。
    /// </remarks>
    public void UpdatePosition(double scaleY)
    {
        PositionChanged -= OnPositionChanged;
        // The fraction is turned into pixels and truncated. For example, 0.25 on a 1080-pixel
        // screen gives Y 270.
        Position = new PixelPoint(Position.X, (int)(Screen.Bounds.Height * scaleY));
        ScaleY = scaleY;
        PositionChanged += OnPositionChanged;
    }

    private void SetPosition(PixelPoint position)
    {
        PositionChanged -= OnPositionChanged;
        Position = position;
        // Multiplying by 1d forces floating-point division. For example, 270 / 1080 gives 0.25
        // instead of integer 0.
        ScaleY = position.Y * 1d / Screen.Bounds.Height;
        PositionChanged += OnPositionChanged;
    }

    /// <summary>
    /// 设置在平台层面上的置顶。
    /// </summary>
    private void SetTopmost(bool value)
    {
            // On operating systems other than Windows and Linux, nothing is changed.
            if (OperatingSystem.IsWindows())
            {
                Topmost = value;
            }
            else if (OperatingSystem.IsLinux())
            {
                this.OverrideRedirect(value);
            }
    }

    /// <summary>
    /// 推送动画
    /// </summary>
    public async void SafeResetWhenDispatcherUnhandledException()
    {
        // 保险处理：窗口崩溃后，这个窗口可能处于折叠状态
        await Task.Delay(450);
        // The returned task is discarded, so errors from the slide-in are not observed here.
        _ = ShowAnimatedly();
    }

    private void OnLoaded(object? sender, RoutedEventArgs e)
    {
        if (Design.IsDesignMode)
        {
            return;
        }
        Log.Debug($"[App] {HorizontalAlignment}SideToggleWindow Loaded");
        var position = this.CalculateAlignedPosition(Screen, HorizontalAlignment);
        if (_initialScaleY.HasValue)
        {
            // X stays at the edge-aligned value and only Y comes from the stored fraction,
            // truncated to whole pixels.
            position = new PixelPoint(position.X, (int)(_initialScaleY.Value * Screen.Bounds.Height));
        }

        SetPosition(position);
    }

    private void OnActivated(object? sender, EventArgs e)
    {
        Log.Debug($"[App] {HorizontalAlignment}SideToggleWindow 获得焦点。");
    }

    private void OnDeactivated(object? sender, EventArgs e)
    {
        Log.Debug($"[App] {HorizontalAlignment}SideToggleWindow 失去焦点。");
    }

    private void RootLayout_UpdateClientSize(Size clientSize)
    {
        // Reapplied on every size update, so the extended style is set again after layout changes.
        AddToolWindowExStyleOnWindows();
        ClientSize = clientSize;
        Width = clientSize.Width;
        Height = clientSize.Height;
        Log.Debug($"[App] RootLayout_UpdateClientSize: {clientSize.Width}x{clientSize.Height}.");
    }

    /// <summary>
    /// 确保主窗口正确显示。不需要使用主窗口动画。
    /// </summary>
    public async Task ForceShowMainWindow()
    {
        // A main window that is shown or still showing is hidden with zero duration first, so it
        // can reappear next to this toggle without a visible slide.
        if (Esb.App?.MainWindow is MainWindow mainWindow &&
            mainWindow.AnimatedState is MainWindowAnimatedState.Shown or MainWindowAnimatedState.Showing)
        {
            await mainWindow.HideAsync(new WindowHideOptions { AnimationDuration = TimeSpan.Zero });
        }

        ShowMainWindow();
    }

    /// <summary>
    /// 推出。
    /// </summary>
    public async Task ShowAnimatedly()
    {
        // Show must come before the animation so that the slide-in is visible.
        Show();
        // fix issue on ubuntu
        this.FixRestoreWindowProperties();
        // fix issue on window 11
        AddToolWindowExStyleOnWindows();

        await _animation.AnimateOutsideIn(RootLayout, HorizontalAlignment);
    }

    /// <summary>
    /// 推回。
    /// </summary>
    /// <remarks>
    /// 动画结束之后隐藏
    /// </remarks>
    public async Task HideAnimatedly()
    {
        await _animation.AnimateInsideOut(RootLayout, HorizontalAlignment);
        // Hidden only after the slide-out completes. Hiding first would cut the animation off.
        Hide();
    }

    private void InitializeWindowDragMove()
    {
        // Requires a classic desktop lifetime; the direct cast throws for any other lifetime.
        var lifetime = (IClassicDesktopStyleApplicationLifetime)Application.Current.ApplicationLifetime;
        new InputElementDragMove(this)
        {
            PixelPositionGetter = () => Position,
            PixelPositionSetter = p =>
            {
                // 处理触碰边界的情况
                var yBorder = this.CalculateAlignedPositionYByRelativeY(Screen, p.Y);
                // Every side toggle gets the same fraction, which keeps the left and right toggles
                // level. The fraction is computed with this window's Screen height.
                foreach (var window in lifetime.Windows.OfType<SideToggleWindow>())
                {
                    window.UpdatePosition(yBorder * 1d / Screen.Bounds.Height);
                }
            },
            Click = ShowMainWindow
        }.Start();
    }

    private void ShowMainWindow()
    {
        // Converts the vertical middle of the toggle's left edge to screen coordinates. The main
        // window is then placed at that Y on the same side.
        var point = this.PointToScreen(new Point(0, Height / 2));
        if (Esb.App?.MainWindow is MainWindow mainWindow)
        {
            mainWindow.ShowAtAlignmentAndPosition(Screen, HorizontalAlignment, point.Y);
        }
    }

    /// <summary>
    /// 在 Win11 下这个窗口弹出来会跳出任务栏
    /// </summary>
    private void AddToolWindowExStyleOnWindows()
    {
        if (OperatingSystem.IsWindows())
        {
            if (this.GetVisualRoot() is TopLevel topLevel &&
                topLevel.TryGetPlatformHandle() is { } handle)
            {
                var hWnd = handle.Handle;
                // Reads the current extended style and ORs in WS_EX_TOOLWINDOW, so the other style
                // bits are kept.
                var lExStyle = (WindowStylesEx)((int)(nint)User32.GetWindowLong(hWnd, GetWindowLongIndexes.GWL_EXSTYLE) |
                                                (int)WindowStylesEx.WS_EX_TOOLWINDOW);
                User32.SetWindowLong(hWnd, GetWindowLongIndexes.GWL_EXSTYLE, (nint)(int)lExStyle);
            }
        }
    }
}
