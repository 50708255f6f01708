/*
 * Shows the settings UI on a given screen, either through one reused custom-title window or
 * through SettingsWindow.ShowSettings, as a client feature switch decides.
 */
using Avalonia.Controls;
using Avalonia.Platform;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using static JalviRa.Apis.Esb;
using JalviRa.UI.Settings.Abroad;
using JalviRa.UI.Settings.Views;
using JalviRa.UI.SideBars.ViewModels;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.CommandLines;

namespace JalviRa.UI.Settings;

/// <summary>
/// 设置显示方式帮助类
/// </summary>
public static class SettingHelper
{
    private static AbroadSettingWindow? _settingWindow;
    internal static void InitSettingWindow()
    {
        _settingWindow = new AbroadSettingWindow();
    }

    /// <summary>
    /// 显示 设置窗口
    /// </summary>
    public static void OpenSetting(Screen screen, SettingPage? pageName = null)
    {
        if (ClientEdition.Current.FeatureSwitches.UseCustomTitle)
        {
            // The side bar and window work is queued onto the UI thread, and the returned task is
            // not awaited, so this method returns before the window appears.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (AppConfigurator.Of<MainConfiguration>().SideBarEnabled)
                {
                    Container.Current.EnsureGet<ISideBarService>().HideAsync(null);
                }

                // The window is created here only if InitSettingWindow has not already run; later
                // calls re-initialise and show that same instance.
                _settingWindow ??= new AbroadSettingWindow();
                _settingWindow.Init(screen, pageName);
                _settingWindow.Show();
            });
        }
        else
        {
            SettingsWindow.ShowSettings(screen, pageName);
        }
    }
}
