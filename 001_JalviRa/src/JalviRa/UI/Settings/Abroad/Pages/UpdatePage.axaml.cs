/*
 * Settings page that shows the installed PC package version and launches an update assistant. On
 * load it reads the version from the 32-bit registry view of the local machine. The check button
 * reports a click event, finds the assistant's executable path under its uninstall entry and
 * starts it. When not on Windows, or when no path is found, it shows an orange toast instead.
 */
using System;
using Avalonia.Controls;
using Avalonia.Interactivity;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Localizations;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.Utils.IO;
using Sytazo.Net.WebServices.EventReport.Models;
using JalviRa.Apis.Services.SideBarActions;
using Microsoft.Win32;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.Settings.Abroad.Pages;

public partial class UpdatePage : UserControl
{
    /// <summary>
    /// PC 安装包注册表键
    /// </summary>
    private const string SeewoPackageRegistryPath = @"SOFTWARE\SOLLEVO\SOLLEVO PC Suite";

    /// <summary>
    /// 更新助手的应用代码
    /// </summary>
    private const string UpdateAssistantAppCode = "{0c31423b-ae29-4bab-9ea5-29a2a0c07717}";

    /// <summary>
    /// 卸载信息的注册表键
    /// </summary>
    private const string UninstallRegistryPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

    public UpdatePage()
    {
        InitializeComponent();
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        // This runs on every load, so the version text is read again each time the page is loaded.
        InitData();
    }

    private void InitData()
    {
        if (OperatingSystem.IsWindows())
        {
            SeewoPackageVersionTextBlock.Text = RegistryScripts.Read32(RegistryHive.LocalMachine, SeewoPackageRegistryPath, "version");
        }
    }

    private void CheckUpdateButton_OnClick(object sender, RoutedEventArgs e)
    {
        if (OperatingSystem.IsWindows())
        {
            FridayConfig.EventReportAction.ReportEvent("settings_update_check_update_click", new EventParamDictionary());
            // The key joins the uninstall root and the app code with a backslash; a missing or
            // empty value falls through to the toast below.
            string? filePath = RegistryScripts.Read32(RegistryHive.LocalMachine,
                $"{UninstallRegistryPath}\\{UpdateAssistantAppCode}", "ActualExePath");
            if (!string.IsNullOrEmpty(filePath))
            {
                // The return skips the not-found toast once the launch has been requested.
                ShellExecutor.StartProcessWithShellProcessToken(filePath, null);
                return;
            }
        }
        new ToastWindow(Lang.Current.Settings.Update.AssistantNotFound, TipColor.Orange).Show();
    }
}
