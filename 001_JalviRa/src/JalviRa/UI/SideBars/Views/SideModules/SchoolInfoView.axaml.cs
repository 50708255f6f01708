/*
 * Code-behind for the side-bar school info panel. It clears the view model's failure message when
 * the side bar hides. Its settings button closes the side bar and reports a click event.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Interactivity;
using JalviRa.Apis.Services.Foundation;
using JalviRa.UI.SideBars.Views.Core;
using JalviRa.UI.SideBars.ViewModels.SchoolClassroom;
using JalviRa.UI.Utils;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.SideBars.Views.SideModules;

public partial class SchoolInfoView : UserControl
{
    public SchoolInfoView()
    {
        InitializeComponent();

        // Registered in the constructor so every later visibility change reaches the handler.
        this.WhenSideBarVisibleChanged(OnSideBarVisibleChanged);
    }

    /// <summary> 响应侧边栏可见性变化，侧边栏隐藏时清除错误提示。</summary>
    private void OnSideBarVisibleChanged(bool isVisible)
    {
        if (!isVisible)
        {
            this.EnsureDataContext<SchoolClassroomViewModel>().ClearFailMessage();
        }
    }

    private void SettingsButton_Click(object? sender, RoutedEventArgs e)
    {
        // The hide task is not awaited, so the event report runs without waiting for the hide to
        // finish.
        this.GetSideBarService().HideAsync();
        FridayConfig.EventReportAction.ReportEvent("sidebar_top_settings_click");
    }
}
