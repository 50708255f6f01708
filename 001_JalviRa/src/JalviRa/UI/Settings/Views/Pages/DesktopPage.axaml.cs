/*
 * Desktop settings page that builds its own view model as the data context and removes the desktop
 * items that do not apply on the current OS. It swaps between a main panel and a wallpaper panel,
 * and keeps the hosting settings window's back-button flag in step with which panel is shown. Page
 * entry is forwarded to the view model.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;

using JalviRa.Apis.Services.Foundation;
using JalviRa.UI.Settings.ViewModels;
using JalviRa.UI.Settings.Views.Pages;

using System;
using System.Collections.Generic;

using Sytazo.Net.WebServices.EventReport.Models;
using Avalonia.Layout;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.Settings.Views.Pages;

public partial class DesktopPage : UserControl , IPageWithGoBack, IPageWithSwitchSensitive
{
    public DesktopSettingsViewModel ViewModel { get; }

    public DesktopPage()
    {
        ViewModel = new DesktopSettingsViewModel();
        // The data context is assigned before InitializeComponent, so bindings have their source
        // as soon as the markup loads.
        DataContext = ViewModel;
        InitializeComponent();

        // Only one of the two desktop items stays in the stack panel: non-Windows drops the
        // assistant item, and Windows drops the back item and shows the wallpaper-sync checkbox.
        if (!OperatingSystem.IsWindows())
        {
            SystemDesktopRadioButton.Content = "系统桌面";
            DesktopSettingsStackPanel.Children.Remove(DesktopAssistantItem);
        }
        else
        {
            SyncSystemWallpaperCheckBox.IsVisible = true;

            DesktopSettingsStackPanel.Children.Remove(DesktopBackItem);
        }
    }

    public void GoBack()
    {
        // The back-button flag is changed only when the page is hosted in a SettingsWindow.
        // Otherwise only the panels switch.
        if (TopLevel.GetTopLevel(this) is SettingsWindow window)
            window.ViewModel.ShowBackButton = false;
        MainPagePanel.IsVisible = true;
        WallpaperPanel.IsVisible = false;
    }

    public void GoToHomeView()
    {
        if (TopLevel.GetTopLevel(this) is SettingsWindow window)
            window.ViewModel.ShowBackButton = false;
        MainPagePanel.IsVisible = true;
        WallpaperPanel.IsVisible = false;
    }

    private void WallpaperButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // This is the reverse of GoBack: the back button is shown and the wallpaper panel replaces
        // the main panel, and the tab click is then reported with no parameters.
        if (TopLevel.GetTopLevel(this) is SettingsWindow window)
            window.ViewModel.ShowBackButton = true;
        MainPagePanel.IsVisible = false;
        WallpaperPanel.IsVisible = true;
        FridayConfig.EventReportAction.ReportEvent("settings_2_personalization_wallpaper_tab_click", new EventParamDictionary());
    }

    private async void SelectWallpaperButton_OnClick(object? sender, RoutedEventArgs e)
    {
        var topLevel = TopLevel.GetTopLevel(this);
        // Without a top level there is no storage provider to open the picker with.
        if (topLevel == null) return;

        // Start async operation to open the dialog.
        var files = await topLevel.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            AllowMultiple = false,
            FileTypeFilter = new List<FilePickerFileType>
            {
                new("图像")
                {
                    MimeTypes = new[] { "jpg", "jpeg", "png" }
                }
            }
        });
    }

    public void OnEnter()
    {
        ViewModel.OnEnter();
    }

    public void OnLeave()
    {
    }
}
