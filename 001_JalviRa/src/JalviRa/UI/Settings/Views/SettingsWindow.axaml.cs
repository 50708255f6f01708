/*
 * Shows one settings window at a time, hosting settings pages in tabs whose content is created
 * only when the view model marks them visible. ShowSettings either builds a new window or reuses
 * the static Instance, optionally switches to a page, and on Linux sends an X11 activation request
 * for an existing window. Instance_Closed clears the static reference when that window closes. Tab
 * selection changes tell pages they are entered or left, and visibility changes re-pick the first
 * visible tab. Dialogs are shown inside MaskLayer and awaited through a TaskCompletionSource, and
 * on Windows the title bar is dragged by hand with Win32 position calls.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using JalviRa.CommandLines;
using JalviRa.UI.Settings.ViewModels;
using Avalonia.Controls.Primitives;
using JalviRa.Apis.Services.Foundation;
using JalviRa.UI.Settings.Views.Pages;
using JalviRa.UI.Settings.Views.Dialogs;
using DotNetCampus.Logging;
using JalviRa.UI.Utils;
using System.Runtime.InteropServices;
using Avalonia.Platform;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using Lsj.Util.Win32;
using Lsj.Util.Win32.BaseTypes;
using Lsj.Util.Win32.Enums;
using NativeHelpers = JalviRa.Native.Linux.NativeHelpers;
using Sytazo.X11;
using System.Text;
using JalviRa.Utils;
using Sytazo.Net.WebServices.EventReport.Models;
using RECT = Lsj.Util.Win32.Structs.RECT;
using XEvent = Sytazo.X11.Structs.XEvent;
using X11Window = Sytazo.X11.BaseTypes.Window;
using X11Bool = Sytazo.X11.BaseTypes.Bool;
using Atom = Sytazo.X11.BaseTypes.Atom;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.Settings.Views;

public partial class SettingsWindow : Window
{

    /// <summary>
    /// One view model per window; it is the DataContext and is disposed in Window_Closed.
    /// </summary>
    public SettingWindowViewModel ViewModel { get; } = new();
    private readonly Screen _screen;

    /// <summary>
    /// Holds the open window so ShowSettings can reuse it; reset to null only when that same window
    /// closes.
    /// </summary>
    public static SettingsWindow? Instance { get; private set; }

    /// <summary>
    /// Returns the existing window, brought forward, when one is open, otherwise creates, shows and
    /// registers a new one; the page, when given, is selected in both cases.
    /// </summary>
    public static SettingsWindow ShowSettings(Screen screen, SettingPage? page)
    {
        if (Instance == null)
        {
            Instance = new SettingsWindow(screen);
            if (page is not null)
            {
                // Selecting the page before Show means the window first appears on that tab.
                Instance.SwitchPage(page.Value);
            }

            // The pop-up event is reported only when a new window is created, not when an existing
            // one is reactivated.
            FridayConfig.EventReportAction.ReportEvent(
                "settings_2_page_pop",
                new EventParamDictionary()
            );

            Instance.Show();
            // Closed is hooked so Instance_Closed can clear Instance and let the next call build a
            // fresh window.
            Instance.Closed += Instance_Closed;
            return Instance;
        }

        // 如果已存在一个设置窗口，则前置此窗口并激活：
        if (page is not null)
        {
            Instance.SwitchPage(page.Value);
        }

        // A minimized window is restored before it is brought forward.
        if (Instance.WindowState == WindowState.Minimized)
        {
            Instance.WindowState = WindowState.Normal;
        }

        #region 尝试激活并前置窗口

        if (OperatingSystem.IsLinux())
        {
            // A short-lived X connection is opened just for this request and closed below.
            var display = X11.XOpenDisplay((string?)null);
            // Despite its name, this holds the window's own X11 handle, used both as the event
            // target and as the window the message refers to.
            var screenId = (X11Window)Instance.TryGetPlatformHandle()!.Handle;
            var atom_net_active_window = X11.XInternAtom(display, "_NET_ACTIVE_WINDOW", false);
            // Builds a _NET_ACTIVE_WINDOW client message with 32-bit data format, the shape used
            // for activation requests.
            var xEvent = new XEvent
            {
                xclient =
                {
                    type = (int)XEventName.ClientMessage,
                    send_event = (X11Bool)true,
                    message_type = (Atom)atom_net_active_window,
                    format = 32,
                    window = screenId,
                    // 2 代表上一次来源是 pager
                    data = new() { l0 = 2 }
                }
            };
            X11.XSendEvent(display, screenId, (X11Bool)false, (nint)XEventName.ClientMessage, ref xEvent);
            // XFlush pushes the queued event out before XCloseDisplay tears down the connection.
            X11.XFlush(display);
            X11.XCloseDisplay(display);
        }

        #endregion

        // Show, Activate and recentering run on every platform; on Linux they follow the X11
        // request. Centering uses the screen passed in, so a reused window may move to a different
        // screen.
        Instance.Show();
        Instance.Activate();
        Instance.MoveToCenterScreen(screen);
        return Instance;
    }

    /// <summary>
    /// Unsubscribes itself from the closed window, and clears Instance only if the closing window
    /// is still the current one, so an older window closing later cannot drop a newer instance.
    /// </summary>
    private static void Instance_Closed(object? sender, EventArgs e)
    {
        if (sender is Window window)
        {
            window.Closed -= Instance_Closed;
        }

        if (sender == Instance)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// InitializeComponent must run first so named controls such as SettingTabControl and the tab
    /// items exist before handlers are attached and pages are created.
    /// </summary>
    public SettingsWindow(Screen screen)
    {
        _screen = screen;
        InitializeComponent();
        DataContext = ViewModel;

        // Answers the file request with a single-file picker limited to jpg, jpeg and png; the
        // output is null when the user cancels or the picked file has no local path.
        Interactions.SelectFile.RegisterHandler(async context =>
        {
            var files = await StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
            {
                AllowMultiple = false,
                FileTypeFilter = new[]
                {
                    new FilePickerFileType("图像")
                    {
                        Patterns = new[] { "*.jpg", "*.jpeg", "*.png" },
                    }
                }
            });
            context.SetOutput(files.FirstOrDefault()?.TryGetLocalPath());
        });
        // Shows the Wi-Fi dialog with the network name taken from the interaction input, waits
        // until it closes through ShowSettingsDialog, then returns whatever Result the dialog
        // holds.
        Interactions.InputWifiPassword.RegisterHandler(async context =>
        {
            var dialog = new WifiConnectDialog
            {
                DataContext = new WifiConnectDialogViewModel
                {
                    Name = context.Input,
                },
            };
            await ShowSettingsDialog(dialog);

            context.SetOutput(dialog.Result);
        });

        // Tracks IsVisible changes of the selected tab items so that a selected tab becoming
        // hidden causes a new selection.
        SettingTabControl.SelectionChanged += (_, args) =>
        {
            foreach (var element in args.RemovedItems.OfType<Control>())
            {
                element.PropertyChanged -= OnElementPropertyChanged;
            }
            foreach (var element in args.AddedItems.OfType<Control>())
            {
                // Removing before adding keeps a single subscription when the same item is
                // selected again.
                element.PropertyChanged -= OnElementPropertyChanged;
                element.PropertyChanged += OnElementPropertyChanged;
            }
        };

        // Reselects a visible tab whenever the view model reports an IwbGeneration change.
        ViewModel.PropertyChanged += ViewModelOnPropertyChanged;

        // Creates the pages for tabs already visible and hooks creation of the rest.
        ListenViewModelIsVisible();

        // Picks the initial tab from the items visible now.
        UpdateSelectedItem();

        #region Linux 下设置窗口属性

        if (OperatingSystem.IsLinux())
        {
            var display = X11.XOpenDisplay((string?)null);
            // The class hint is set only when the display connection opened.
            if ((nint)display != 0)
            {
                // Handle 0 is passed when no platform handle is available.
                var handle = TryGetPlatformHandle()?.Handle ?? 0;

                unsafe
                {
                    // The string is encoded with an explicit trailing NUL so X11 can read it as a
                    // C string, and fixed pins the byte array while XSetClassHint uses the
                    // pointers.
                    fixed (byte* ptr = Encoding.Latin1.GetBytes("com.example.jalvira.settings\0"))
                    {
                        // The same string serves as both resource name and resource class.
                        var classHint = new NativeHelpers.XClassHint
                        {
                            res_name = (nint)ptr,
                            res_class = (nint)ptr
                        };
                        NativeHelpers.XLib.XSetClassHint((nint)display, handle, in classHint);
                    }
                }

                X11.XCloseDisplay(display);
            }
        }

        #endregion
    }

    // 由于 SelectedItem 是代码更新，因此没有发生变动，需要手动再更新 SelectedItem
    private void OnElementPropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs args)
    {
        // Only IsVisible matters here; other property changes of the item are ignored.
        if (args.Property == IsVisibleProperty)
        {
            UpdateSelectedItem();
        }
    }

    private void ViewModelOnPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
        if (args.PropertyName == nameof(ViewModel.IwbGeneration))
        {
            UpdateSelectedItem();
        }
    }

    /// <summary>
    /// Page content is created lazily: a page exists only once its visibility flag has been true,
    /// and ??= keeps an existing page instead of replacing it, so a tab hidden and shown again
    /// keeps its page and its state.
    /// </summary>
    private void ListenViewModelIsVisible()
    {
        ViewModel.PropertyChanged += (_, args) =>
        {
            switch (args.PropertyName)
            {

                case nameof(ViewModel.IsNetworkSettingsVisible):
                    if (ViewModel.IsNetworkSettingsVisible)
                    {
                        NetworkTabItem.Content ??= new NetworkPage();
                    }
                    break;
                case nameof(ViewModel.IsDesktopSettingsVisible):
                    if (ViewModel.IsGeneralGroupVisible)
                    {
                        DesktopTab.Content ??= new DesktopPage();
                    }
                    break;
                case nameof(ViewModel.IsSideBarSettingsVisible):
                    if (ViewModel.IsSideBarSettingsVisible)
                    {
                        SideBarTab.Content ??= new SideBarPage();
                    }
                    break;
                case nameof(ViewModel.IsAIActivateSettingsVisible):
                    if (ViewModel.IsAIActivateSettingsVisible)
                    {
                        AIActivateTabItem.Content ??= new ActivatePage();
                    }
                    break;
                case nameof(ViewModel.IsSystemUpgradeSettingsVisible):
                    if (ViewModel.IsSystemUpgradeSettingsVisible)
                    {
                        SystemUpgradeTabItem.Content ??= new UpdatePage();
                    }
                    break;
                case nameof(ViewModel.IsAdvancedVisible):
                    if (ViewModel.IsAdvancedVisible)
                    {
                        AdvancedTabItem.Content ??= new AdvancedPage();
                    }
                    break;
                case nameof(ViewModel.IsAboutSettingsVisible):
                    if (ViewModel.IsAboutSettingsVisible)
                    {
                        AboutTabItem.Content ??= new AboutPage();
                    }
                    break;
            }
        };

        // Initial content follows the current flags; tabs not visible start empty and are filled
        // by the handler above once they become visible.
        NetworkTabItem.Content = ViewModel.IsNetworkSettingsVisible ? new NetworkPage() : null;
        DesktopTab.Content = ViewModel.IsDesktopSettingsVisible ? new DesktopPage() : null;
        SideBarTab.Content = ViewModel.IsSideBarSettingsVisible ? new SideBarPage() : null;
        AIActivateTabItem.Content = ViewModel.IsAIActivateSettingsVisible ? new ActivatePage() : null;
        SystemUpgradeTabItem.Content = ViewModel.IsSystemUpgradeSettingsVisible ? new UpdatePage() : null;
        AdvancedTabItem.Content = ViewModel.IsAdvancedVisible ? new AdvancedPage() : null;
        AboutTabItem.Content = ViewModel.IsAboutSettingsVisible ? new AboutPage() : null;
    }

    // 当选项卡隐藏/显示时更新 SelectedItem，选择一个可见的选项卡
    private void UpdateSelectedItem() =>
        Dispatcher.UIThread.Invoke(() => SettingTabControl.SelectedItem = SettingTabControl.Items
            .OfType<Control>()
            .FirstOrDefault(x => x.IsVisible && !x.Classes.Contains("GroupItem")));

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Only the first removed and first added items are examined; the page being left is returned
    /// to its home view and told it is left, then the entered page is told it is entered.
    /// </summary>
    private void TabControl_SelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        // 如果离开 TabItem，通知当前页面
        if (e.RemovedItems.Count > 0)
        {
            if (e.RemovedItems[0] is TabItem oldTabItem)
            {
                if (oldTabItem.Content is IPageWithGoBack back)
                {
                    back.GoToHomeView();
                }
                if (oldTabItem.Content is IPageWithSwitchSensitive oldContent)
                {
                    oldContent.OnLeave();
                }
            }
        }

        // 如果进入 TabItem，通知当前页面
        if (e.AddedItems.Count > 0)
        {
            if (e.AddedItems[0] is TabItem newTabItem)
            {
                if (newTabItem.Content is IPageWithSwitchSensitive newContent)
                {
                    newContent.OnEnter();
                }
                if (newTabItem.Content is SideBarPage sideBarPage)
                {
                    if (sideBarPage.DataContext is SideBarSettingsViewModel viewModel)
                    {
                        // The sidebar view model is refreshed on every entry to its tab; the
                        // returned task is not awaited, so the selection change does not wait for
                        // it.
                        viewModel.UpdateAsync();
                    }
                }
            }
        }
        // Every tab switch hides the back button, whatever the old or new page.
        ViewModel.ShowBackButton = false;
    }

    private void GoBackButton_Click(object sender, RoutedEventArgs e)
    {
        // The click does nothing unless the selected tab's content implements IPageWithGoBack.
        if ((SettingTabControl.SelectedItem as TabItem)?.Content is IPageWithGoBack pageWithGoBack)
        {
            pageWithGoBack.GoBack();
        }
    }

    /// <summary>
    /// Shows the dialog over the window in MaskLayer and returns a task that completes when the
    /// dialog raises Close; a dialog that does not implement ISettingsDialog has no way to complete
    /// it here.
    /// </summary>
    public Task ShowSettingsDialog(UserControl dialog)
    {
        if (dialog is ISettingsDialog showSettingsDialog)
        {
            showSettingsDialog.Close += SettingsDialog_Close;
        }
        // A new completion source per call; the field keeps only the latest one.
        _dialogTaskCompletionSource = new TaskCompletionSource();
        MaskLayer.Child = dialog;
        MaskLayer.IsVisible = true;
        return _dialogTaskCompletionSource.Task;
    }
    private void SettingsDialog_Close(object? sender, EventArgs e)
    {
        // A Close from a dialog that is no longer the MaskLayer child is ignored, so it cannot
        // hide a newer dialog or complete its task.
        if (MaskLayer.Child == sender)
        {
            MaskLayer.IsVisible = false;
            MaskLayer.Child = null;
            // TrySetResult does not throw if the source has already completed.
            _dialogTaskCompletionSource?.TrySetResult();
        }
    }
    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        // Centers on the screen given at construction once the window has loaded.
        MoveToCenterScreen(_screen);
    }

    private TaskCompletionSource? _dialogTaskCompletionSource;
    /// <summary>
    /// Screen point and window rectangle captured when a manual drag starts on Windows; both are
    /// set together and cleared on release, and a non-null pair marks a drag in progress.
    /// </summary>
    private PixelPoint? _startMousePoint;
    private RECT? _startRect;

    /// <summary>
    /// Centers the design-sized window scaled to the screen height: scale is screen height over the
    /// design pixel height, and the window size is the design size times that scale. For example,
    /// with a 3840x2160 screen at (0,0), a design pixel height of 1080 and a design size of
    /// 800x600, scale is 2, x is (3840-1600)/2 = 1120 and y is (2160-1200)/2 = 480.
    /// </summary>
    private void MoveToCenterScreen(Screen? screen = null)
    {
        // With no screen given, the screen holding the window is used.
        screen ??= this.SafeGetScreen();
        var scale = screen.Bounds.Height * 1d / ScaleByDesignControl.DesignScreenPixelHeight;
        var x = (screen.Bounds.Width - ScaleByDesignControl.DesignWidth * scale) / 2 + screen.Bounds.X;
        var y = (screen.Bounds.Height - ScaleByDesignControl.DesignHeight * scale) / 2 + screen.Bounds.Y;
        // Coordinates are truncated to whole pixels.
        Position = new((int)x, (int)y);
    }

    private void MinimizeButton_Click(object sender, RoutedEventArgs e)
    {
        WindowState = WindowState.Minimized;
    }

    /// <summary>
    /// Only the Desktop page can be selected; any other value is logged and the current tab is
    /// kept.
    /// </summary>
    private void SwitchPage(SettingPage page)
    {
        if (page == SettingPage.Desktop)
        {
            DesktopTab.IsSelected = true;
        }
        else
        {
            Log.Error($"[SettingsWindow] SwitchPage error. Unknown page: {page}.");
        }
    }

    /// <summary>
    /// On Windows the drag is done by hand and this handler never reaches BeginMoveDrag there; a
    /// left-button press only records the start point and window rectangle. Other platforms use
    /// BeginMoveDrag.
    /// </summary>
    private void TitleBarGrid_PointerPressed(object sender, PointerPressedEventArgs e)
    {
        // [Windows] 通知窗口开始拖动。
        //           目前 Avalonia.Window.BeginMoveDrag 在 Windows 下仅支持鼠标左键拖动，对于过大或过小的窗口将难以拖动。
        if (OperatingSystem.IsWindows() && TryGetPlatformHandle()?.Handle is { } hWnd)
        {
            // A new drag starts only when none is recorded, so a second press during a drag does
            // not reset the origin.
            if (e.GetCurrentPoint(this) is
                {
                    Properties: { IsLeftButtonPressed: true },
                    Position: { } point,
                }
                && !_startMousePoint.HasValue
                && !_startRect.HasValue)
            {
                var pointOnScreen = this.PointToScreen(point);
                // State is stored only when the window rectangle could be read; if GetWindowRect
                // fails, no drag begins.
                if ((bool)User32.GetWindowRect((HWND)hWnd, out var rect))
                {
                    _startMousePoint = pointOnScreen;
                    _startRect = rect;
                }
            }
            return;
        }

        BeginMoveDrag(e);
    }

    /// <summary>
    /// Moves the window by the mouse offset from the recorded start. For example, with a start
    /// rectangle at (100, 50) and the mouse moving from (300, 20) to (340, 35), the window goes to
    /// (140, 65).
    /// </summary>
    private void TitleBarGrid_PointerMoved(object sender, PointerEventArgs e)
    {
        // [Windows] 正在拖动窗口。
        if (OperatingSystem.IsWindows() && TryGetPlatformHandle()?.Handle is { } hWnd)
        {
            if (_startMousePoint is { } p
                && _startRect is { } r
                && e.GetCurrentPoint(this).Position is { } position
                && this.PointToScreen(position) is { } nowMousePoint)
            {
                var diffX = nowMousePoint.X - p.X;
                var diffY = nowMousePoint.Y - p.Y;
                // SWP_NOSIZE makes the zero width and height ignored and SWP_NOZORDER makes the
                // null insert-after handle ignored, so only the position changes, and the window
                // is not activated.
                User32.SetWindowPos((HWND)hWnd, (HWND)(nint)0,
                    (int)r.left + diffX, (int)r.top + diffY, 0, 0,
                    SetWindowPosFlags.SWP_NOSIZE | SetWindowPosFlags.SWP_NOZORDER | SetWindowPosFlags.SWP_NOACTIVATE);
            }
        }
    }

    private void TitleBarGrid_PointerReleased(object sender, PointerReleasedEventArgs e)
    {
        // [Windows] 拖动结束。
        if (OperatingSystem.IsWindows())
        {
            // Clearing both fields ends the drag so the next press can start a new one.
            _startMousePoint = null;
            _startRect = null;
        }
    }

    /// <summary>
    /// Tells the shown page it is left, then disposes the sidebar page if it was created, and
    /// finally the view model.
    /// </summary>
    private void Window_Closed(object? sender, EventArgs e)
    {
        if (SettingTabControl.SelectedContent is IPageWithSwitchSensitive content)
        {
            content.OnLeave();
        }
        if (SideBarTab.Content is SideBarPage sideBarPage)
        {
            sideBarPage.Dispose();
        }
        ViewModel.Dispose();
    }

    /// <summary>
    /// Keeps ClientSize, Width and Height in step with the size computed by the scaling control.
    /// </summary>
    private void ScaleByDesignControl_OnUpdateClientSize(Size size)
    {
        ClientSize = size;
        // 窗口大小自动调整用
        Width = size.Width;
        Height = size.Height;
    }


    /// <summary>
    /// Each tab handler reports a click only when the release ends a left-button press; other
    /// buttons report nothing.
    /// </summary>
    private void NetworkTabItem_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (e.InitialPressMouseButton == MouseButton.Left)
        {
            FridayConfig.EventReportAction.ReportEvent(
                "settings_2_basic_net_tab_click",
                new EventParamDictionary()
            );
        }
    }

    private void DesktopTabItem_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (e.InitialPressMouseButton == MouseButton.Left)
        {
            FridayConfig.EventReportAction.ReportEvent(
                "settings_2_personalization_launcher_set_tab_click",
                new EventParamDictionary()
            );
        }
    }

    private void SideBarTabItem_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (e.InitialPressMouseButton == MouseButton.Left)
        {
            FridayConfig.EventReportAction.ReportEvent(
                "settings_2_personalization_sidebar_set_tab_click",
                new EventParamDictionary()
            );
        }
    }

    private void SystemUpgradeTabItem_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (e.InitialPressMouseButton == MouseButton.Left)
        {
            FridayConfig.EventReportAction.ReportEvent(
                "settings_2_system_ota_tab_click",
                new EventParamDictionary()
            );
        }
    }

    private void AdvancedTabItem_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (e.InitialPressMouseButton == MouseButton.Left)
        {
            FridayConfig.EventReportAction.ReportEvent(
                "settings_2_system_advanced_tab_click",
                new EventParamDictionary()
            );
        }
    }

    private void AboutTabItem_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (e.InitialPressMouseButton == MouseButton.Left)
        {
            FridayConfig.EventReportAction.ReportEvent(
                "settings_2_system_about_tab_click",
                new EventParamDictionary()
            );
        }
    }

    private void AIActivateTabItem_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (e.InitialPressMouseButton == MouseButton.Left)
        {
            // Unlike the other tabs, this event carries parameters built by
            // AIActivateReportHelper.
            FridayConfig.EventReportAction.ReportEvent(
                "settings_2_system_ai_activate_tab_click",
                AIActivateReportHelper.GetEventParamDictionary()
            );
        }
    }

}
