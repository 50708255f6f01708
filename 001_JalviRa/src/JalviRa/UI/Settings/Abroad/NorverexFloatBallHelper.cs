/*
 * Reads and writes the floating ball's display flag as the string "true" or "false" under one UCM
 * configuration path, with all registry access going through UcmConfiguration.
 */
using JalviRa.Native.Windows.NativeHelpers.Registry;
using Microsoft.Win32;
using System;

namespace JalviRa.UI.Settings.Abroad;

/// <summary>
/// 浮球
/// </summary>
public class NorverexFloatBallHelper
{
    private const string NorverexFloatBallConfigPath = "com.sytazo.norverex.floatBall";
    private const string DisplayKey = "display";

    /// <summary>
    /// 是否显示浮球
    /// </summary>
    public static bool GetIsFloatBallShowing()
    {
        // A missing value, a failed read or a non-Windows system gives null, which compares as
        // false; "TRUE" in any casing counts as shown.
        return UcmConfiguration.Read(NorverexFloatBallConfigPath, DisplayKey)?.Equals("true", StringComparison.OrdinalIgnoreCase) == true;
    }

    /// <summary>
    /// 显示浮球
    /// </summary>
    public static void ShowFloatBall()
    {
        UcmConfiguration.Write(NorverexFloatBallConfigPath, DisplayKey, "true");
    }

    /// <summary>
    /// 隐藏浮球
    /// </summary>
    public static void HideFloatBall()
    {
        UcmConfiguration.Write(NorverexFloatBallConfigPath, DisplayKey, "false");
    }
}
