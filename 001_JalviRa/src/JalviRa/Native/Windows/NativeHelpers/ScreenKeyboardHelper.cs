/*
 * Starts the Windows touch keyboard from its fixed path under Common Program Files, logging
 * instead of throwing when the start fails.
 */
using System.Diagnostics;
using System.Runtime.Versioning;
using DotNetCampus.Logging;

namespace JalviRa.Native.Windows.NativeHelpers;

/// <summary>
/// Opens the Windows touch keyboard.
/// </summary>
[SupportedOSPlatform("windows")]
public static class ScreenKeyboardHelper
{
    /// <summary>
    /// Resolved once, on first use of the class.
    /// </summary>
    private static readonly string TabTipPath = System.IO.Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles),
        @"microsoft shared\ink\TabTip.exe");

    /// <summary>
    /// Starts the touch keyboard (TabTip.exe).
    /// </summary>
    public static void StartScreenKeyboard()
    {
        try
        {
            Process.Start(new ProcessStartInfo(TabTipPath) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            // Any start failure, such as a missing file, is logged as a warning and not rethrown.
            Log.Warn("[ScreenKeyboard] Failed to start the screen keyboard.", ex);
        }
    }
}
