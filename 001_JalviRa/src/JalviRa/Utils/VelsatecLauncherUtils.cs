/*
 * Reads and writes launcher and desktop-assistant switches, the back-button setting and the
 * wallpaper through Esb.UdiClient, each at a fixed path. Every read goes through GetEnableAsync,
 * which logs any failure and turns it into null. The switch setters and ShowLauncher start their
 * request without awaiting it and return at once. SetLauncherWallpaper is awaited, so its failures
 * reach the caller.
 */
using System.Text.Json.Nodes;
using DotNetCampus.Logging;
using JalviRa.Apis;
using JalviRa.Apis.Services.Udi;

namespace JalviRa.Utils;

/// <summary>
/// 桌面（启动器）与桌面助手的开关，经 UDI 读写
/// </summary>
public static class VelsatecLauncherUtils
{
    private const string LauncherAutomaticStartupPath = "/v1/seewo/launcher/automaticStartup";
    private const string DesktopAssistantAutomaticStartupPath = "/v1/seewo/launcher/desktopAssistant/automaticStartup";
    private const string LauncherBackButtonShownPath = "/v1/seewo/launcher/backButton/visible";

    /// <summary>
    /// 获取启动器与桌面助手是否开机自启动
    /// </summary>
    /// <returns>各自的开关；读不到时为 null</returns>
    public static async Task<(bool? launcher, bool? desktopAssistant)> GetLauncherAndDesktopAssistantAutomaticStartup()
    {
        // Both reads start before either is awaited, so the two requests run at the same time. A
        // failed read gives null for that value only.
        var launcher = GetEnableAsync(LauncherAutomaticStartupPath);
        var desktopAssistant = GetEnableAsync(DesktopAssistantAutomaticStartupPath);
        return (await launcher, await desktopAssistant);
    }

    /// <summary>
    /// 设置启动器开机自启动（即希沃桌面作为默认桌面）
    /// </summary>
    public static void SetLauncherAutomaticStartup(bool enable) => SetEnable(LauncherAutomaticStartupPath, enable);

    /// <summary>
    /// 设置桌面助手开机自启动
    /// </summary>
    public static void SetDesktopAssistantAutomaticStartup(bool enable) => SetEnable(DesktopAssistantAutomaticStartupPath, enable);

    /// <summary>
    /// 获取启动器是否显示返回按钮；读不到时为 false
    /// </summary>
    public static async Task<bool> GetLauncherBackButtonShown() => await GetEnableAsync(LauncherBackButtonShownPath) ?? false;

    /// <summary>
    /// 设置启动器是否显示返回按钮
    /// </summary>
    public static void SetLauncherBackButtonShown(bool shown) => SetEnable(LauncherBackButtonShownPath, shown);

    /// <summary>
    /// 显示启动器
    /// </summary>
    public static void ShowLauncher()
    {
        // Not awaited: the call returns before the request ends, and the caller learns nothing of
        // its outcome.
        _ = Esb.UdiClient.PostAsync("/v1/seewo/launcher/visible", "{\"visible\":true}");
    }

    /// <summary>
    /// 设置启动器壁纸
    /// </summary>
    /// <param name="path">本地图片路径</param>
    /// <exception cref="System.Net.Http.HttpRequestException">UDI 没有应答</exception>
    public static async Task SetLauncherWallpaper(string path)
    {
        // Awaited, so an error from the post reaches the caller, unlike the setters.
        await Esb.UdiClient.PostJsonAsync("/v1/seewoiip/service/wallpaper/setWallpaper", new JsonObject
        {
            ["localUrl"] = path
        });
    }

    private static async Task<bool?> GetEnableAsync(string path)
    {
        try
        {
            return await Esb.UdiClient.GetEnableAsync(path);
        }
        catch (Exception e)
        {
            // Logging and returning null turns a failed read into "unknown", which
            // GetLauncherBackButtonShown maps to false.
            Log.Warn($"[VelsatecLauncherUtils] Get {path} failed.", e);
            return null;
        }
    }

    private static void SetEnable(string path, bool enable)
    {
        // Fire-and-forget, like ShowLauncher: the setting may not be applied yet when this
        // returns.
        _ = Esb.UdiClient.SetEnableAsync(path, enable);
    }
}
