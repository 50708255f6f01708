/*
 * Places a settings window near the bottom centre of a screen, hides it when it loses focus, and
 * reports each tab click as a named event. The constructor answers the file-select interaction
 * with an image picker. While the picker, or any other task passed to
 * ShowAnotherWindowWithoutDeactivated, is pending, the auto-hide handler is detached and
 * reattached once this window is active again. Init stores the target screen and selects a
 * starting page before the window loads. ShowConfirm shows an overlay whose result is passed on
 * through Confirmed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Platform;
using Avalonia.Platform.Storage;
using JalviRa.Apis.Services.Foundation.FridayConfig;
using JalviRa.CommandLines;
using JalviRa.Localizations;
using JalviRa.UI.SideBars.Views;
using JalviRa.UI.Utils;
using ReactiveUI;

namespace JalviRa.UI.Settings.Abroad;

public partial class AbroadSettingWindow : Window
{
    public AbroadSettingWindow()
    {
        InitializeComponent();

        #region 文件选择对话框服务

        // Answers with the local path of at most one .jpg, .jpeg or .png file, or null when the
        // user cancels or the file has no local path.
        Interactions.SelectFile.RegisterHandler(async context =>
        {
            var provider = this.StorageProvider;
            var files = await ShowAnotherWindowWithoutDeactivated(provider.OpenFilePickerAsync(
                new FilePickerOpenOptions()
                {
                    AllowMultiple = false,
                    FileTypeFilter = new[]
                    {
                        new FilePickerFileType("图像") { Patterns = ["*.jpg", "*.jpeg", "*.png"] }
                    }
                }));
            context.SetOutput(files.FirstOrDefault()?.TryGetLocalPath());
        });

        #endregion
    }

    /// <summary>
    /// The screen to place the window on. It is null until Init supplies one or OnLoaded falls back
    /// to a screen from SafeGetScreen.
    /// </summary>
    private Screen? _screen;

    public void Init(Screen? screen = null, SettingPage? page = null)
    {
        _screen = screen;
        SelectPage(page);
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);

        RootLayout.UpdateScaledLayout();

        _screen ??= this.SafeGetScreen();

        // Sizes scale against a 1080-pixel-high design. On a 1440-pixel screen the scaling is
        // about 1.333, and the window's bottom sits 104 × 1.333 ≈ 139 pixels above the screen's
        // bottom edge.
        var scaling = _screen.Bounds.Height * 1.0 / 1080;
        var x = _screen.Bounds.X + (_screen.Bounds.Width - RootLayout.DesignWidth * scaling) / 2;
        var y = _screen.Bounds.Y + _screen.Bounds.Height - (RootLayout.DesignHeight * scaling + 104 * scaling);
        // The cast drops any fractional pixel.
        Position = new PixelPoint((int)x, (int)y);
    }

    protected override async void OnOpened(EventArgs e)
    {
        // 监听失去焦点事件，点击窗口之外的位置会跳转到此事件，将窗口隐藏
        try
        {
            // 自动隐藏时允许重复打开，添加 500ms 延时避免设置窗口被主窗口挡住
            EventReportAction.ReportEvent("settings_page_pop", new());
            base.OnOpened(e);
            await Task.Delay(500);
            // Until the handler is attached, losing focus does not hide the window. Exceptions are
            // swallowed because this method is async void.
            Deactivated += OnDeactivated;
        }
        catch
        {
            // ignored
        }
    }

    public async Task<T> ShowAnotherWindowWithoutDeactivated<T>(Task<T> task)
    {
        // Detaching first keeps focus moving to the other window from hiding this one. Activating
        // before reattaching returns focus here, so the handler does not fire straight away.
        Deactivated -= OnDeactivated;
        var t = await task;
        Activate();
        Deactivated += OnDeactivated;
        return t;
    }

    public async Task ShowAnotherWindowWithoutDeactivated(Task task)
    {
        Deactivated -= OnDeactivated;
        await task;
        Activate();
        Deactivated += OnDeactivated;
    }

    /// <summary>
    /// 选择设置项页面
    /// </summary>
    private void SelectPage(SettingPage? page)
    {
        // A null page, or a page not listed below, leaves the current selection unchanged.
        if (page == null) return;
        switch (page)
        {
            case SettingPage.Startup:
                StartupPageItem.IsSelected = true;
                break;
            case SettingPage.DisplayMode:
                DisplayModePageItem.IsSelected = true;
                break;
            case SettingPage.MiniApp:
                MiniAppPageItem.IsSelected = true;
                break;
        }
    }

    /// <summary>
    /// 窗口失去焦点时，将设置窗口隐藏
    /// </summary>
    private void OnDeactivated(object? sender, EventArgs e)
    {
        // Detaching makes auto-hide fire once per opening. OnOpened attaches it again on the next
        // show, so it is never subscribed twice.
        Deactivated -= OnDeactivated;
        Hide();
    }

    private void Button_OnClick(object? sender, RoutedEventArgs e)
    {
        // Hiding keeps the window instance, so it can be shown again.
        Hide();
    }
    public event EventHandler<bool>? Confirmed;
    public void ShowConfirm(string hint, string? confirmContent = null)
    {
        ConfirmControl.HintTextBlock.Text = hint;
        // A null confirmContent clears the button's content.
        ConfirmControl.ConfirmButton.Content = confirmContent;
        ConfirmBorder.IsVisible = true;
    }

    private void ConfirmControl_OnConfirmed(object? sender, bool e)
    {
        // The overlay is hidden whichever value the confirm control reports.
        Confirmed?.Invoke(sender, e);
        ConfirmBorder.IsVisible = false;
    }

    private void StartupPageItem_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        // This and the tab handlers below only report an event on pointer release. They do not
        // change the selected page.
        EventReportAction.ReportEvent("settings_launcher_set_tab_click", new());
    }

    private void BottomBarPageItem_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        EventReportAction.ReportEvent("settings_bottom_bar_tab_click", new());
    }

    private void UpdateTabItem_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        // This event always carries the same fixed value for if_new_version.
        EventReportAction.ReportEvent("settings_update_tab_click", new(("if_new_version", "否")));
    }

    private void AboutTabItem_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        EventReportAction.ReportEvent("settings_about_tab_click", new());
    }

    private void DisplayModePageItem_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        EventReportAction.ReportEvent("settings_displaymode_tab_click", new());
    }

    private void MiniAppPageItem_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        EventReportAction.ReportEvent("settings_tools_tab_click", new());
    }

    private void AppsPageItem_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        EventReportAction.ReportEvent("settings_apps_tab_click", new());
    }
}
