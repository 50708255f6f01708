using JalviRa.Native.Windows.NativeHelpers.Registry;
using Microsoft.Win32;
using System;

namespace JalviRa.UI.Settings.Abroad;

/// <summary>
/// 改善计划
/// </summary>
public static class UserExperiencePlanHelper
{
    /// <summary>
    /// 配置文件促使 UI 发生改变的值
    /// </summary>
    const string ConfigRelativePath = "com.seewo.jalvira";

    /// <summary>
    /// 配置文件促使 UI 发生改变的键
    /// </summary>
    const string OpenUserExperiencePlanKey = "open_user_experience_plan";

    /// <summary>
    /// 改善计划通用配置
    /// </summary>
    const string CommonConfigRegistryPath = @"Software\Common\UserExperience";

    /// <summary>
    /// 改善计划通用配置键
    /// </summary>
    const string CommonConfigEnabledKey = "Enabled";

    /// <summary>
    /// 改善计划通用配置键
    /// </summary>
    const string CommonConfigUrlListKey = "UrlList";

    /// <summary>
    /// 改善计划通用配置值
    /// </summary>
    const string CommonConfigUrlListValue = "{\"friday\":\"https://telemetry.example/agent/api/app/v2/report\"}";

    /// <summary>
    /// 提供缓存值，防止频繁读注册表
    /// </summary>
    private static bool _isEnabled = UcmConfiguration.Read(ConfigRelativePath, OpenUserExperiencePlanKey) == "true";

    /// <summary>
    /// 是否已开启用户体验改善计划
    /// </summary>
    public static bool IsEnabled => _isEnabled;

    /// <summary>
    /// 初始化时按照配置文件的样子写入所需的 UCM 配置
    /// </summary>
    public static void InitCommonConfig()
    {
        if (OperatingSystem.IsWindows())
        {
            // Initialisation always resets Enabled to "0" regardless of the cached state, so it
            // should run before any call that opens the plan.
            RegistryScripts.Write32(RegistryHive.LocalMachine, CommonConfigRegistryPath, CommonConfigEnabledKey, "0");
            RegistryScripts.Write32(RegistryHive.LocalMachine, CommonConfigRegistryPath, CommonConfigUrlListKey, CommonConfigUrlListValue);
        }
    }

    /// <summary>
    /// 开启用户体验改善计划
    /// </summary>
    public static void OpenUserExperiencePlan()
    {
        // The cache is set before the registry writes, so IsEnabled reports true even if the
        // writes below fail.
        _isEnabled = true;
        // Write32 is outside the try in UcmConfiguration.Write and can throw on Windows if access is denied.
        if (OperatingSystem.IsWindows())
        {
            UcmConfiguration.Write(ConfigRelativePath, OpenUserExperiencePlanKey, "true");
            RegistryScripts.Write32(RegistryHive.LocalMachine, CommonConfigRegistryPath, CommonConfigEnabledKey, "1");
        }
    }

    /// <summary>
    /// 关闭用户体验改善计划
    /// </summary>
    public static void CloseUserExperiencePlan()
    {
        // The cache flips first; the shared Enabled value is set back to "0", the same as at
        // initialisation.
        _isEnabled = false;
        if (OperatingSystem.IsWindows())
        {
            UcmConfiguration.Write(ConfigRelativePath, OpenUserExperiencePlanKey, "false");
            RegistryScripts.Write32(RegistryHive.LocalMachine, CommonConfigRegistryPath, CommonConfigEnabledKey, "0");
        }
    }
}
