/*
 * Backs a startup settings page with two controls: a default-desktop radio pair and a
 * start-at-boot toggle. On load, the radio state comes from a launcher helper, and the toggle is
 * read from the autoLaunch flag in a JSON file that sits next to an executable whose path is kept
 * in the registry. Changes go back through the helper or rewrite that file. Click handlers only
 * report analytics events. File and registry work runs only on Windows, and every failure is
 * logged rather than thrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.Json;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Sytazo.GurnetUi.Controls;
using Sytazo.Net.WebServices.EventReport.Models;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Foundation.FridayConfig;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using Microsoft.Win32;

namespace JalviRa.UI.Settings.Abroad.Pages;

public partial class StartupPage : UserControl
{
    /// <summary>
    /// Registry key under LocalMachine whose "ActualExePath" value names the launcher executable;
    /// the config file is looked up in that executable's directory.
    /// </summary>
    private const string LightAppMiniLauncherRegistryKey = "SOFTWARE\\Norverex\\lightapp-mini-launcher";
    private const string ConfigFile = "miniLauncher.json";
    /// <summary>
    /// Only this property is rewritten when the config file already has content, so any other
    /// properties in the file are passed to the builder untouched.
    /// </summary>
    private const string PropertyName = "autoLaunch";

    public StartupPage()
    {
        InitializeComponent();
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        // The toggle is set up last because its change handler is attached only after its initial
        // state has been applied.
        InitDefaultDesktop();
        InitAutoStartAtBootToggleSwitch();
    }

    /// <summary>
    /// 初始化启动默认桌面。
    /// </summary>
    private void InitDefaultDesktop()
    {
        try
        {
            var isAutoStart = NorverexLauncherHelper.GetNorverexLauncherAutoStart();
            // If the helper throws, neither radio button is checked and the error is only logged.
            if (isAutoStart)
                CustomDesktopRadioButton.IsChecked = true;
            else
                WindowsDesktopRadioButton.IsChecked = true;
        }
        catch (Exception exception)
        {
            Log.Error("[StartupPage] Udi 初始化默认桌面失败", exception);
        }
    }

    /// <summary>
    /// 设置启动默认桌面。
    /// </summary>
    private void RadioButton_OnIsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        try
        {
            // IsChecked is a nullable bool, so an indeterminate state counts as false.
            var isAutoStart = CustomDesktopRadioButton.IsChecked == true;
            NorverexLauncherHelper.SetNorverexLauncherAutoStart(isAutoStart);
        }
        catch (Exception exception)
        {
            Log.Error("[StartupPage] Udi 设置默认桌面失败", exception);
        }
    }

    /// <summary>
    /// 初始化开机自启动开关。
    /// </summary>
    private void InitAutoStartAtBootToggleSwitch()
    {
        try
        {
            // 读取 miniLauncher.json 的 autoLaunch 设置
            if (OperatingSystem.IsWindows())
            {
                var configFilePath = GetConfigFilePath();
                if (!string.IsNullOrEmpty(configFilePath))
                {
                    // A missing file is created empty. On a fresh install, the read below then
                    // returns early and the toggle stays off.
                    EnsureFileExists(configFilePath);
                    var fileContent = File.ReadAllText(configFilePath);
                    if (string.IsNullOrEmpty(fileContent))
                    {
                        Log.Info($"[StartupPage] 读取配置文件为空。");
                        return;
                    }
                    var config = JsonSerializer.Deserialize<MiniLauncherConfig>(fileContent, MiniLauncherJsonContext.Default.MiniLauncherConfig);
                    // A null config or a false flag leaves the toggle at its default unchecked
                    // state.
                    if (config?.AutoLaunch == true)
                        AutoStartAtBootToggleSwitch.IsChecked = true;
                }
            }
        }
        catch (Exception exception)
        {
            Log.Error("[StartupPage] 读取配置文件失败", exception);
        }
        finally
        {
            // This is in finally so the handler is attached even after a failed or early-returning
            // read. Attaching it after IsChecked is set keeps the initial value from triggering a
            // file write.
            AutoStartAtBootToggleSwitch.IsCheckedChanged += AutoStartAtBootToggleSwitch_OnIsCheckedChanged;
        }
    }

    /// <summary>
    /// 设置开机自启动开关。
    /// </summary>
    private void AutoStartAtBootToggleSwitch_OnIsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        try
        {
            var autoLaunch = AutoStartAtBootToggleSwitch.IsChecked == true;

            // 修改 miniLauncher.json 的 autoLaunch 设置
            if (OperatingSystem.IsWindows())
            {
                var configFilePath = GetConfigFilePath();
                if (!string.IsNullOrEmpty(configFilePath))
                {
                    EnsureFileExists(configFilePath);
                    var fileContent = File.ReadAllText(configFilePath);
                    string newContent;

                    // 当文件为空时生成新的合法 JSON 对象
                    if (string.IsNullOrEmpty(fileContent))
                        newContent = JsonSerializer.Serialize(new MiniLauncherConfig { AutoLaunch = autoLaunch });
                    else
                    {
                        // 当文件非空时，先解析为 JsonElement，再使用构建器修改属性
                        var parsed = JsonSerializer.Deserialize<JsonElement>(fileContent);
                        // If the existing content is not valid JSON, the Deserialize above throws.
                        // The catch logs it and the file is left as it was.
                        var builder = new JsonDocumentBuilder(parsed);
                        builder.SetProperty(PropertyName, autoLaunch);
                        newContent = builder.Build();
                    }

                    // The whole file is overwritten with the new JSON text.
                    File.WriteAllText(configFilePath, newContent);
                    Log.Info($"[StartupPage] 配置文件已更新：{autoLaunch}");
                }
            }
        }
        catch (Exception exception)
        {
            Log.Error("[StartupPage] 配置文件更新失败", exception);
        }
    }

    private void EnsureFileExists(string path)
    {
        if (!File.Exists(path))
        {
            // Dispose releases the handle from File.Create so the following ReadAllText can open
            // the file.
            File.Create(path).Dispose();
        }
    }

    /// <summary>
    /// 获取 miniLauncher.json 配置文件的路径。
    /// </summary>
    /// <returns>配置文件的完整路径，如果未找到则为 null。</returns>
    private string? GetConfigFilePath()
    {
        if (OperatingSystem.IsWindows())
        {
            // Reads the 32-bit registry view. If the value is missing, GetDirectoryName yields
            // null, and the method falls through to the warning and returns null.
            var miniLauncherExePath = RegistryScripts.Read32(RegistryHive.LocalMachine, LightAppMiniLauncherRegistryKey, "ActualExePath");
            var miniLauncherDirectoryPath = Path.GetDirectoryName(miniLauncherExePath);
            if (!string.IsNullOrEmpty(miniLauncherDirectoryPath))
                return Path.Combine(miniLauncherDirectoryPath, ConfigFile);
        }
        Log.Warn("[StartupPage] LightAppMiniLauncher 的配置文件路径未找到");
        return null;
    }

    private void WindowsDesktopRadioButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // Reports the click as an analytics event, separately from the IsCheckedChanged handler
        // that saves the setting.
        EventReportAction.ReportEvent("settings_desktop_style_default_click", new EventParamDictionary(new (string, object)[] { ("desktop_style_default", "windows desktop") }));
    }

    private void CustomDesktopRadioButton_OnClick(object? sender, RoutedEventArgs e)
    {
        EventReportAction.ReportEvent("settings_desktop_style_default_click", new EventParamDictionary(new (string, object)[] { ("desktop_style_default", "fullscreen launcher") }));
    }

    private void AutoStartAtBootToggleSwitch_OnClick(object? sender, RoutedEventArgs e)
    {
        var isChecked = AutoStartAtBootToggleSwitch.IsChecked == true;
        // Reads IsChecked at click time and reports it as an on/off string.
        EventReportAction.ReportEvent("settings_desktop_assistant_startup_set", new EventParamDictionary(new (string, object)[] { ("desktop_assistant_startup", isChecked ? "开" : "关") }));
    }
}
