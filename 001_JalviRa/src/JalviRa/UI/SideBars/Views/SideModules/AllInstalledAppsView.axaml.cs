/*
 * Code-behind for a sidebar list of installed apps. It mirrors the view model's pinned-apps flag
 * into a bindable property, hides the sidebar and reports an event when an app is clicked, and
 * pins or unpins an app from a menu item once the menu's popup has closed. The view model is taken
 * from the first data context that is an AllAppsViewModel.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml;
using Sytazo.Net.WebServices.EventReport.Models;
using JalviRa.Apis.Services.Apps.InstalledApps;
using JalviRa.Apis.Services.Foundation.FridayConfig;
using JalviRa.UI.Core;
using JalviRa.UI.SideBars.ViewModels.Apps;
using JalviRa.UI.SideBars.Views.Core;
using JalviRa.UI.Utils;
using Lang = JalviRa.Localizations.Lang;

namespace JalviRa.UI.SideBars.Views.SideModules;

public partial class AllInstalledAppsView : UserControl
{
    private bool _hasPinnedApps;

    public static readonly DirectProperty<AllInstalledAppsView, bool> HasPinnedAppsProperty =
        AvaloniaProperty.RegisterDirect<AllInstalledAppsView, bool>(
            nameof(HasPinnedApps),
            o => o.HasPinnedApps,
            (o, v) => o.HasPinnedApps = v);

    public AllInstalledAppsView()
    {
        InitializeComponent();
        DataContextChanged += OnDataContextChanged;
    }

    public bool HasPinnedApps
    {
        get => _hasPinnedApps;
        set => SetAndRaise(HasPinnedAppsProperty, ref _hasPinnedApps, value);
    }

    private void OnDataContextChanged(object? sender, EventArgs e)
    {
        if (DataContext is not AllAppsViewModel vm) return;

        // Detaching here makes the hookup one-time: later data context changes are not followed,
        // and the PropertyChanged handler below is never removed.
        DataContextChanged -= OnDataContextChanged;

        // Copy the current value first, since PropertyChanged only reports later changes.
        HasPinnedApps = vm.HasPinnedApps;

        vm.PropertyChanged += (_, args) =>
        {
            if (args.PropertyName == nameof(AllAppsViewModel.HasPinnedApps))
            {
                HasPinnedApps = vm.HasPinnedApps;
            }
        };
    }

    private void AppButton_OnClick(object? sender, RoutedEventArgs e)
    {
        this.GetSideBarService().HideAsync();

        var app = MvvmExtensions.EnsureDataContext<IAppViewModel>((Button)sender!);
        EventReportAction.ReportEvent("sidebar_all_apps_app_click", new EventParamDictionary(new (string, object)[]
        {
            ("apps_name", app.Name),
            ("sidebar_app_fixed", app.IsPinnedApp ? "是" : "否"),
        }));
    }

    private void MenuItem_OnClick(object? sender, RoutedEventArgs e)
    {
        if (sender is not MenuItem item)
        {
            return;
        }

        var appInfo = MvvmExtensions.EnsureDataContext<IAppViewModel>(item);
        if (appInfo is null)
        {
            return;
        }

        // Without an enclosing popup the click does nothing, because the pin or unpin only runs
        // from the popup's Closed event.
        if (!TryGetParent(item, out Popup? popup))
        {
            return;
        }

        // Removes itself first, so each menu click acts once, on the next close of the popup.
        // Pinned apps are unpinned by id and other apps are pinned, so the item toggles the state.
        void OnPopupClosed(object? _, EventArgs eventArgs)
        {
            popup!.Closed -= OnPopupClosed;

            var parent = MvvmExtensions.EnsureDataContext<AllAppsViewModel>(this);

            if (appInfo.IsPinnedApp)
            {
                parent.UnpinApp(((InstalledAppInfo)appInfo.Info).Id);
            }
            else
            {
                EventReportAction.ReportEvent("sidebar_app_fixed", new EventParamDictionary(new (string, object)[]
                {
                    ("process_name", appInfo.Name),
                }));
                parent.PinApp((InstalledAppInfo)appInfo.Info);
            }
        }

        popup!.Closed += OnPopupClosed;
    }

    /// <summary>
    /// Walks Parent links upward from the sender and returns the first ancestor of type T. The
    /// sender itself is not tested, and a non-Visual sender yields false with parent null.
    /// </summary>
    private bool TryGetParent<T>(object? sender, out T? parent) where T : class
    {
        parent = null;

        if (sender is not Visual senderVisual)
        {
            return false;
        }

        var tmp = senderVisual.Parent;
        while (tmp is not null)
        {
            if (tmp is T p)
            {
                parent = p;
                return true;
            }

            tmp = tmp.Parent;
        }

        return false;
    }

    private void BackButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // Reports the back click with an empty parameter set.
        EventReportAction.ReportEvent("sidebar_all_apps_back_click", new EventParamDictionary(0));
    }
}
