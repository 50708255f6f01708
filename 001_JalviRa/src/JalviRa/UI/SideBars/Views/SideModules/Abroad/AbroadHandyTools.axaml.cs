/*
 * Sidebar control whose click handlers each send one analytics event through
 * FridayConfig.EventReportAction and do nothing else; both home buttons share one event name and
 * differ only in the home_type value.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using JalviRa.Apis.Services.Foundation;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.SideBars.Views.SideModules.Abroad;

public partial class AbroadHandyTools : UserControl
{
    public AbroadHandyTools()
    {
        // Loads the paired XAML markup, which has to happen before any control in it is used.
        InitializeComponent();
    }

    private void BackToWindowsButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // 埋点
        FridayConfig.EventReportAction.ReportEvent("sidebar_process_home_click",
        new(
             ("home_type", "windows desktop")
        ));

    }

    private void BackToHomeButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // 埋点
        FridayConfig.EventReportAction.ReportEvent("sidebar_process_home_click",
            new(
                ("home_type", "fullscreen launcher")
            ));

    }

    /// <summary>
    /// Unlike the home buttons, this event gets no key/value pair, only new(0).
    /// </summary>
    private void InputButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // 埋点
        FridayConfig.EventReportAction.ReportEvent("sidebar_process_input_click",
            new(0));

    }

     private void AllAppsButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // 埋点
        FridayConfig.EventReportAction.ReportEvent("sidebar_process_allapps_click",
            new(0));
    }
    
}
