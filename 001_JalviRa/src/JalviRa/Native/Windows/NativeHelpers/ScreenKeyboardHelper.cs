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
    private static readonly string TabTipPath = System.IO.Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles),
        @"microsoft shared\ink\TabTip.exe");

    /// <summary>
    /// Starts the touch keyboard (TabTip.exe), or the on-screen keyboard when it is missing.
    /// </summary>
    public static void StartScreenKeyboard()
    {
        try
        {
            var path = File.Exists(TabTipPath) ? TabTipPath : "osk.exe";
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            Log.Warn("[ScreenKeyboard] Failed to start the screen keyboard.", ex);
        }
    }
}
