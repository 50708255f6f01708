/*
 * Avalonia side-bar view whose two click handlers each report a fixed, distinct event name through
 * FridayConfig.EventReportAction, passing a new EventParamDictionary built with 0 and doing
 * nothing else.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Sytazo.Net.WebServices.EventReport.Models;
using JalviRa.Apis.Services.Foundation;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.SideBars.Views.SideModules;

public partial class ProcessManagerView : UserControl
{
    public ProcessManagerView()
    {
        // Builds the control tree from the paired markup; construction does nothing else.
        InitializeComponent();
    }

    private void RecentButton_OnClick(object? sender, RoutedEventArgs e)
    {
        FridayConfig.EventReportAction.ReportEvent("sidebar_process_recents_click", new EventParamDictionary(0));
    }

    private void RecentApp_OnClick(object? sender, RoutedEventArgs e)
    {
        // The event name differs from the recents button's, so the two clicks stay separate in
        // reports.
        FridayConfig.EventReportAction.ReportEvent("sidebar_process_recents_apps_click", new EventParamDictionary(0));
    }
}
