/*
 * Sidebar control whose desktop-folder button click reports a usage event, then asks the system to
 * show a folder.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Utils;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.SideBars.Views.SideModules;

public partial class DesktopFilesView : UserControl
{
    public DesktopFilesView()
    {
        InitializeComponent();
    }

    private void DesktopFolderButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Reporting comes first, so the click is recorded even if showing the folder fails.
        FridayConfig.EventReportAction.ReportEvent("sidebar_file_finder_click");
        SystemBehaviour.ShowSystemFolder();
    }
}
