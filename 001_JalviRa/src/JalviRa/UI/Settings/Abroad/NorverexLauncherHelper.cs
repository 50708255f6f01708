/*
 * Keeps three launcher switches (auto start, system desktop entry, all-apps entry) as
 * "true"/"false" strings in one UCM configuration path through UcmConfiguration. It shows or hides
 * the launcher itself by posting an rpc command to UdiClient rather than writing the registry.
 * Each setter writes one value and ignores whether the write succeeded, and each getter treats
 * anything other than a case-insensitive "true" as false.
 */
using System;
using System.Threading;
using static JalviRa.Apis.Esb;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using Microsoft.Win32;

namespace JalviRa.UI.Settings.Abroad;

/// <summary>
/// 启动器
/// </summary>
public class NorverexLauncherHelper
{
    /// <summary>
    /// Relative to the UCM root, so values land under
    /// SOFTWARE\UCMConfigure\com.sytazo.sollevo.launcher.
    /// </summary>
    private const string NorverexLauncherConfigPath = "com.sytazo.sollevo.launcher";
    private const string DesktopEntryKey = "show_system_desktop_entrance";
    private const string AllAppsEntryKey = "show_all_apps_entrance";
    private const string AutoStartEntryKey = "is_auto_startup";

    /// <summary>
    /// 获取启动器开机自启动
    /// </summary>
    /// <returns>如果开机自启动则返回 true</returns>
    public static bool GetNorverexLauncherAutoStart()
    {
        // Null from a failed or non-Windows read makes this return false.
        return UcmConfiguration.Read(NorverexLauncherConfigPath, AutoStartEntryKey)?.Equals("true", StringComparison.OrdinalIgnoreCase) == true;
    }

    /// <summary>
    /// 设置启动器开机自启动
    /// </summary>
    /// <param name="autoStartup">是否开机自启动</param>
    public static void SetNorverexLauncherAutoStart(bool autoStartup)
    {
        // On non-Windows this throws NotSupportedException from UcmConfiguration.Write; a registry
        // failure only returns false, which is dropped here.
        UcmConfiguration.Write(NorverexLauncherConfigPath, AutoStartEntryKey, autoStartup ? "true" : "false");
    }

    /// <summary>
    /// 显示启动器
    /// </summary>
    public static void ShowNorverexLauncher()
    {
        // The task is discarded, so this returns before the post completes, and its result or
        // error is never observed here.
        _ = Apis.Esb.UdiClient.PostAsync(
            "/v1/container/operate",
            "{\"content\":{\"param\":\"rpc home\"}}",
            CancellationToken.None);
    }

    /// <summary>
    /// 隐藏启动器
    /// </summary>
    public static void HideNorverexLauncher()
    {
        // Same endpoint as ShowNorverexLauncher; only the param changes from "rpc home" to "rpc
        // hide".
        _ = Apis.Esb.UdiClient.PostAsync(
            "/v1/container/operate",
            "{\"content\":{\"param\":\"rpc hide\"}}",
            CancellationToken.None);
    }

    /// <summary>
    /// 是否显示系统桌面
    /// </summary>
    public static bool GetIsSystemDeskTopEntryVisible()
    {
        return UcmConfiguration.Read(NorverexLauncherConfigPath, DesktopEntryKey)?.Equals("true", StringComparison.OrdinalIgnoreCase) == true;
    }

    /// <summary>
    /// 显示系统桌面入口
    /// </summary>
    public static void ShowSystemDeskTopEntry()
    {
        UcmConfiguration.Write(NorverexLauncherConfigPath, DesktopEntryKey, "true");
    }

    /// <summary>
    /// 隐藏系统桌面入口
    /// </summary>
    public static void HideSystemDeskTopEntry()
    {
        UcmConfiguration.Write(NorverexLauncherConfigPath, DesktopEntryKey, "false");
    }

    /// <summary>
    /// 是否显示全部应用
    /// </summary>
    public static bool GetIsAllAppsEntryVisible()
    {
        return UcmConfiguration.Read(NorverexLauncherConfigPath, AllAppsEntryKey)?.Equals("true", StringComparison.OrdinalIgnoreCase) == true;
    }

    /// <summary>
    /// 显示全部应用
    /// </summary>
    public static void ShowAllAppsEntry()
    {
        UcmConfiguration.Write(NorverexLauncherConfigPath, AllAppsEntryKey, "true");
    }

    /// <summary>
    /// 隐藏全部应用
    /// </summary>
    public static void HideAllAppsEntry()
    {
        UcmConfiguration.Write(NorverexLauncherConfigPath, AllAppsEntryKey, "false");
    }
}
