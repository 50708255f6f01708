using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace JalviRa.Utils;

/// <summary>
/// Takes a picture of one window, also when other windows cover it.
/// </summary>
[SupportedOSPlatform("windows")]
public static partial class ScreenCaptureHelper
{
    /// <summary>
    /// Draws DirectX and other composed content too (Windows 8.1 and later).
    /// </summary>
    private const uint PW_RENDERFULLCONTENT = 0x00000002;

    /// <summary>
    /// Saves the window <paramref name="hwnd"/> as a PNG file at <paramref name="pngPath"/>.
    /// </summary>
    public static void CaptureWindow(nint hwnd, string pngPath)
    {
        _ = Lsj.Util.Win32.User32.GetWindowRect((Lsj.Util.Win32.BaseTypes.HWND)hwnd, out var rect);
        using var bitmap = new Bitmap(Math.Max(1, rect.right - rect.left), Math.Max(1, rect.bottom - rect.top));
        using (var graphics = Graphics.FromImage(bitmap))
        {
            var hdc = graphics.GetHdc();
            try
            {
                _ = PrintWindow(hwnd, hdc, PW_RENDERFULLCONTENT);
            }
            finally
            {
                graphics.ReleaseHdc(hdc);
            }
        }

        bitmap.Save(pngPath, ImageFormat.Png);
    }

    [LibraryImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static partial bool PrintWindow(nint hwnd, nint hdcBlt, uint nFlags);
}
