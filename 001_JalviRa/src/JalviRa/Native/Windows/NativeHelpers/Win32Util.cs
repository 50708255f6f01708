using System.Runtime.InteropServices;

namespace JalviRa.Native.Windows.NativeHelpers;

/// <summary>
/// Keyboard input through user32.
/// </summary>
public static partial class Win32Util
{
    /// <summary>
    /// Synthesizes a key press or, with flags 0x0002 (KEYEVENTF_KEYUP), a key release.
    /// </summary>
    [LibraryImport("user32.dll")]
    public static partial void keybd_event(byte bVk, byte bScan, uint dwFlags, nuint dwExtraInfo);
}
