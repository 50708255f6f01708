/*
 * Mirrors a list of installed apps into the 32-bit view of HKEY_LOCAL_MACHINE under one fixed key,
 * with one subkey per app Id, and keeps a PNG icon for each app under the temp folder. Save opens
 * or creates the root key, deletes subkeys whose names match no current app Id, then writes each
 * app in list order with a falling priority. Writing one app catches its own exceptions, so a
 * failure there still lets the rest be written. Stored values are rewritten only when they differ.
 */
using System.Diagnostics;
using System.Runtime.Versioning;
using DotNetCampus.Logging;
using JalviRa.Apis;
using JalviRa.Apis.Services.Apps.InstalledApps;
using JalviRa.Native.Windows.NativeHelpers;
using JalviRa.UI.Utils;
using JalviRa.Utils.IO;
using Microsoft.Win32;

namespace JalviRa.Utils.Apps;

/// <summary>
/// 将常用应用的信息实时写入注册表
/// </summary>
public class CommonAppsCollector
{
    private const string CommonAppRegistryPath = @"SOFTWARE\ResidentSideBar\CommonApps";

    private const string IconRelativeFolder = @"CommonApps\Icons";

    static CommonAppsCollector()
    {
        Directory.Exists(Path.Combine(Esb.Path.TempFolder, IconRelativeFolder));

    }

    /// <summary>
    /// Does nothing off Windows. The input is copied to a list once because it is scanned once for
    /// each existing subkey and again for writing.
    /// </summary>
    internal static async Task Save(IEnumerable<InstalledAppInfo> installedAppInfos)
    {
        if (!OperatingSystem.IsWindows()) return;

        var rootKey = EnsureRootRegistryExists(CommonAppRegistryPath);
        // The root key is disposed in finally, even if deleting or writing throws.
        try
        {
            var appInfos = installedAppInfos.ToList();

            // 先把无用的项移除
            var existingKeyNames = rootKey.GetSubKeyNames();
            foreach (var subKeyName in existingKeyNames)
            {
                // 在应用列表中都不存在的 key ，是无效的
                if (appInfos.All(appInfo => appInfo.Id != subKeyName))
                {
                    rootKey.DeleteSubKeyTree(subKeyName);
                }
            }

            // 再将当前安装的应用信息写入注册表
            var priority = 1000;
            foreach (var appInfo in appInfos)
            {
                await UpdateAppRegistryAsync(appInfo, rootKey, priority--);
            }
        }
        finally
        {
            rootKey.Dispose();
        }
    }

    [SupportedOSPlatform("windows")]
    private static async Task UpdateAppRegistryAsync(InstalledAppInfo appInfo, RegistryKey rootKey, int priority)
    {
        try
        {
            var sw = Stopwatch.StartNew();
            using var registryKey = rootKey.CreateSubKey(appInfo.Id);

            TryUpdateAppRegistryKey(registryKey, "appId", appInfo.Id);
            TryUpdateAppRegistryKey(registryKey, "appName", appInfo.Name);
            TryUpdateAppRegistryKey(registryKey, "exePath", appInfo.ExecutablePath);
            TryUpdateAppRegistryKey(registryKey, "priority", priority.ToString());
            TryUpdateAppRegistryKey(registryKey, "default_lan", appInfo.Name);
            TryUpdateAppRegistryKey(registryKey, "params", appInfo.Arguments);

            var iconSavePath = GetIconSavePath(appInfo);

            // A PNG icon file supplied by the app always overwrites the cached copy. Otherwise an
            // icon is extracted from the executable only when no cached file exists yet, so an
            // existing cached icon is reused as is.
            if (File.Exists(appInfo.IconPath) && Path.GetExtension(appInfo.IconPath) == ".png")
            {
                File.Copy(appInfo.IconPath, iconSavePath, true);
            }
            else if (!File.Exists(iconSavePath))
            {
                var getResult = WindowExtension.TryGetExeIconPath(appInfo.ExecutablePath, iconSavePath, 256);
                var loadResult = ImageLoader.TryLoadFromFile(iconSavePath, 256) is not null;
                Log.Info($"[CommonApp] Try get icon from {appInfo.ExecutablePath} to {iconSavePath}, result: {getResult}, load result: {loadResult}");

                // 如果返回 false 或图片加载返回 null ，那么图片可能还没有生成好，延迟一会再重试一次
                for (var i = 0; (!getResult || !loadResult) && i < 5; i++)
                {
                    // Up to five extra attempts are made. The 200 ms wait comes after each
                    // attempt, so the first retry runs right away and the loop adds at most about
                    // one second.
                    Log.Info($"[CommonApp] Try get icon from {appInfo.ExecutablePath} to {iconSavePath}, retry {i + 1}");
                    getResult = WindowExtension.TryGetExeIconPath(appInfo.ExecutablePath, iconSavePath, 256);
                    loadResult = ImageLoader.TryLoadFromFile(iconSavePath, 256) is not null;

                    await Task.Delay(200);
                }
            }

            // 将图标路径以文件路径的形式写入注册表
            TryUpdateAppRegistryKey(registryKey, "iconPath", iconSavePath);

            sw.Stop();
            Log.Debug($"[CommonApp] Update registry key for {appInfo.Id} in {sw.ElapsedMilliseconds}ms.");
        }
        catch (Exception e)
        {
            Log.Error($"[CommonApp] Failed to create registry key for {appInfo.Id}.", e);
        }
    }

    /// <summary>
    /// Creates the icon folder if needed, so callers can write straight to the returned path.
    /// </summary>
    private static string GetIconSavePath(InstalledAppInfo app)
    {
        var saveDir = Path.Combine(Esb.Path.TempFolder, IconRelativeFolder);
        Folder.EnsureDirectoryExisting(saveDir);

        var path = Path.Combine(saveDir, app.Id + ".png");
        return path;
    }

    [SupportedOSPlatform("windows")]
    private static void TryUpdateAppRegistryKey(RegistryKey registryKey, string key, string value)
    {
        // Every value is written as a string. A stored value of another type never equals the
        // string, so it gets overwritten.
        var oldValue = registryKey.GetValue(key);
        if (oldValue == null || !oldValue.Equals(value))
        {
            registryKey.SetValue(key, value);
        }
    }

    [SupportedOSPlatform("windows")]
    private static RegistryKey EnsureRootRegistryExists(string registryPath)
    {
        // The base key is closed on return, but the created subkey stays open and the caller must
        // dispose it.
        using var baseRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        return baseRegistryKey.CreateSubKey(registryPath)!;
    }
}
