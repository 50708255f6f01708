/*
 * Settings page model and code-behind: app info objects whose icon changes notify bindings, and a
 * page whose two Windows-only toggle switches read and set entry visibility through
 * NorverexLauncherHelper. On load each switch takes the helper's current state, and each toggle
 * then calls the matching show or hide method.
 */
using System;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using JalviRa.Localizations;
using ReactiveUI;

namespace JalviRa.UI.Settings.Abroad.Pages;

/// <summary>
/// Only Image raises change notifications; Id and Name do not.
/// </summary>
public class GeneralAppInfo : ReactiveObject
{
    /// <summary>
    /// 应用 ID
    /// </summary>
    public string Id { get; init; }

    /// <summary>
    /// 应用名称
    /// </summary>
    public string Name { get; set; }
    
    private IImage _image;

    /// <summary>
    /// 应用图标
    /// </summary>
    public IImage Image
    {
        get => _image;
        // Raises PropertyChanged only when the new value differs from the stored one.
        set => this.RaiseAndSetIfChanged(ref _image, value);
    }
}

/// <summary>
/// Adds no members; only the type tells pinned items apart.
/// </summary>
public class PinnedAppInfo : GeneralAppInfo;

public class MoreAppInfo : GeneralAppInfo;

public partial class BottomBarPage : UserControl
{
    public BottomBarPage()
    {
        InitializeComponent();
    }

    protected override void OnLoaded(Avalonia.Interactivity.RoutedEventArgs e)
    {
        base.OnLoaded(e);
        // Elsewhere the switches keep their default state.
        if (OperatingSystem.IsWindows())
        {
            WindowsEntryToggleSwitch.IsChecked = NorverexLauncherHelper.GetIsSystemDeskTopEntryVisible();
            AllAppsEntryToggleSwitch.IsChecked = NorverexLauncherHelper.GetIsAllAppsEntryVisible();
        }
    }

    private void WindowsEntryToggleSwitch_OnIsCheckedChanged(object sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        if (OperatingSystem.IsWindows())
        {
            // IsChecked is a nullable bool, so null counts as unchecked and leads to the hide
            // call.
            if (WindowsEntryToggleSwitch.IsChecked == true)
            {
                NorverexLauncherHelper.ShowSystemDeskTopEntry();
            }
            else
            {
                NorverexLauncherHelper.HideSystemDeskTopEntry();
            }
        }
    }

    private void AllAppsEntryToggleSwitch_OnIsCheckedChanged(object sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        if (OperatingSystem.IsWindows())
        {
            // Null counts as unchecked here too, so it hides the entry.
            if (AllAppsEntryToggleSwitch.IsChecked == true)
            {
                NorverexLauncherHelper.ShowAllAppsEntry();
            }
            else
            {
                NorverexLauncherHelper.HideAllAppsEntry();
            }
        }
    }
}
