/*
 * Code-behind for a sidebar list of apps. It copies the view model's HasPinnedApps into a bindable
 * property, hides the sidebar and reports an event when an app button is clicked, and pins or
 * unpins an app from its context menu. The pin or unpin is deferred until the menu's popup closes.
 * The flyout is cancelled when the view model says a window cannot be pinned.
 */
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Sytazo.Net.WebServices.EventReport.Models;
using JalviRa.Apis.Services.Apps.InstalledApps;
using JalviRa.Apis.Services.DesktopWindows;
using JalviRa.Apis.Services.Foundation.FridayConfig;
using JalviRa.UI.SideBars.ViewModels.Apps;
using JalviRa.UI.SideBars.Views.Core;
using JalviRa.UI.Utils;

namespace JalviRa.UI.SideBars.Views.SideModules;

public partial class LocalAppsView : UserControl
{
    private bool _hasPinnedApps;

    public LocalAppsView()
    {
        InitializeComponent();

        DataContextChanged += OnDataContextChanged;
    }

    private void OnDataContextChanged(object? sender, EventArgs e)
    {
        if (DataContext is not LocalAppsViewModel vm) return;

        // The handler removes itself after the first LocalAppsViewModel arrives, so the
        // PropertyChanged listener is attached only once and later DataContext changes are not
        // followed.
        DataContextChanged -= OnDataContextChanged;

        vm.PropertyChanged += (o, args) =>
        {
            if (args.PropertyName == nameof(LocalAppsViewModel.HasPinnedApps))
            {
                HasPinnedApps = vm.HasPinnedApps;
            }
        };
    }

    private void AppButton_OnClick(object? sender, RoutedEventArgs e)
    {
        this.GetSideBarService().HideAsync();

        // The clicked Button's DataContext must be an IAppViewModel.
        var app = ((Button)sender!).EnsureDataContext<IAppViewModel>();
        EventReportAction.ReportEvent("sidebar_app_click", new EventParamDictionary(new (string, object)[]
        {
            ("process_name", app.Name),
            ("sidebar_app_fixed", app.IsPinnedApp ? "是" : "否"),
        }));
    }

    /// <summary>
    /// A direct property backed by _hasPinnedApps so XAML can bind to it. SetAndRaise notifies only
    /// when the value actually changes.
    /// </summary>
    public static readonly DirectProperty<LocalAppsView, bool> HasPinnedAppsProperty =
        AvaloniaProperty.RegisterDirect<LocalAppsView, bool>(nameof(HasPinnedApps), o => o.HasPinnedApps,
            (o, v) => o.HasPinnedApps = v);

    public bool HasPinnedApps
    {
        get => _hasPinnedApps;
        set
        {
            SetAndRaise(HasPinnedAppsProperty, ref _hasPinnedApps, value);
        }
    }

    private void MenuItem_OnClick(object? sender, RoutedEventArgs e)
    {
        if (sender is MenuItem menuItem)
        {
            // 获取点击的菜单项的数据
            var appInfo = menuItem.EnsureDataContext<IAppViewModel>();
            if (appInfo != null)
            {
                // 尝试获取其父级Popup
                if (TryGetParent(menuItem, out Popup? popup))
                {
                    // The pin or unpin waits for the popup to close. If no parent Popup is found,
                    // the menu click does nothing.
                    popup.Closed += Popup_OnClosed;
                }

                return;

                void Popup_OnClosed(object? s, EventArgs eventArgs)
                {
                    // Unsubscribing first makes this handler run once per menu click.
                    popup.Closed -= Popup_OnClosed;
                    var viewModel = this.EnsureDataContext<LocalAppsViewModel>();
                    if (appInfo.IsPinnedApp)
                    {
                        // Unpinning needs Info to be an InstalledAppInfo and pinning needs a
                        // DesktopWindowInfo, so Info's concrete type must match IsPinnedApp or the
                        // cast throws.
                        viewModel.UnpinApp(((InstalledAppInfo)appInfo.Info).Id);
                    }
                    else
                    {
                        EventReportAction.ReportEvent("sidebar_app_fixed", new EventParamDictionary(new (string, object)[]
                        {
                            ("process_name", appInfo.Name),
                        }));
                        viewModel.PinApp((DesktopWindowInfo)appInfo.Info);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 尝试从当前可视化元素向上遍历父级，寻找第一个匹配类型 T 的元素。
    /// </summary>
    private bool TryGetParent<T>(object? sender, out T parent) where T : class
    {
        parent = null;
        if (sender is Visual visual)
        {
            // Walks the logical Parent chain upward and returns the nearest match. It returns
            // false at the root, or when sender is not a Visual.
            Avalonia.StyledElement? currentParent = visual.Parent;

            while (currentParent is not null)
            {
                // 只要 currentParent 类型能转换为 T (包括父类或接口)，就找到了
                if (currentParent is T validParent)
                {
                    parent = validParent;
                    return true;
                }
                
                currentParent = currentParent.Parent;
            }
        }
        return false;
    }

    private void MenuFlyout_OnOpening(object? sender, EventArgs eventArgs)
    {
        if (sender is MenuFlyout menuFlyout &&
            menuFlyout.Target?.DataContext is IAppViewModel { Info: DesktopWindowInfo info } vm)
        {
            var viewModel = this.EnsureDataContext<LocalAppsViewModel>();
            // Opening is cancelled only for unpinnable windows. Targets whose Info is not a
            // DesktopWindowInfo open the menu normally.
            if (viewModel.CanWindowPin(info) == false)
            {
                ((CancelEventArgs)eventArgs).Cancel = true;
            }
        }
    }
}
