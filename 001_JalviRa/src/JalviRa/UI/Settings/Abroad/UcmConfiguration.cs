/*
 * Stores string values under HKLM\SOFTWARE\UCMConfigure\<relativePath> through RegistryScripts.
 * Reads degrade to null on any failure or on a non-Windows system, while writes report failure as
 * false but throw on non-Windows.
 */
using JalviRa.Native.Windows.NativeHelpers.Registry;
using Microsoft.Win32;
using System;
using DotNetCampus.Logging;

namespace JalviRa.UI.Settings.Abroad;

/// <summary>
/// 写入 mini launcher 所监听的注册表，实现开关小窗及显示状态
/// </summary>
public static class UcmConfiguration
{
    private const string ConfigRegistryPath = "SOFTWARE\\UCMConfigure";

    /// <summary>
    /// 从注册表中读取值
    /// </summary>
    /// <param name="relativePath">配置对应的路径</param>
    /// <param name="key">键名</param>
    public static string? Read(string relativePath, string key)
    {
        if (OperatingSystem.IsWindows())
        {
            try
            {
                // For example, relativePath "com.sytazo.norverex.floatBall" with key "display"
                // reads value "display" of key
                // SOFTWARE\UCMConfigure\com.sytazo.norverex.floatBall.
                return RegistryScripts.Read32(RegistryHive.LocalMachine, ConfigRegistryPath + "\\" + relativePath, key);
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so callers get null, the same as on
                // non-Windows.
                Log.Error($"[{nameof(UcmConfiguration)}] Read {ConfigRegistryPath}\\{relativePath} {key} failed", e);
            }
        }

        return null;
    }

    /// <summary>
    /// 写入注册表
    /// </summary>
    /// <param name="relativePath">配置对应的路径</param>
    /// <param name="key">键名</param>
    /// <param name="value">值</param>
    /// <exception cref="NotSupportedException">Linux 不支持</exception>
    public static bool Write(string relativePath, string key, string value)
    {
        if (OperatingSystem.IsWindows())
        {
            try
            {
                RegistryScripts.Write32(RegistryHive.LocalMachine, ConfigRegistryPath + "\\" + relativePath, key, value);
                return true;
            }
            catch (Exception e)
            {
                // Logs the value too, then reports failure by returning false rather than
                // rethrowing.
                Log.Error($"[{nameof(UcmConfiguration)}] Write {ConfigRegistryPath}\\{relativePath} {key} {value} failed", e);
                return false;
            }
        }

        // Unlike Read, a non-Windows call is an error here, not a silent no-op.
        throw new NotSupportedException();
    }
}
