using System.Runtime.InteropServices;
using Sytazo.X11;

namespace JalviRa.Native.Linux;

public class WindowOperation : IWindowOperation
{
    const string libX11 = "libX11.so.6";

    const nint XA_ATOM = 4;

    #region 关闭窗口动画

    /// <summary>
    /// Defines the relationship between the new data and the existing data in a property.
    /// </summary>
    private enum PropertyMode
    {
        Replace = 0,

        /// <summary>
        /// Prepends data to en existing property.
        /// </summary>
        Prepend = 1,

        /// <summary>
        /// Appends data to an existing property.
        /// </summary>
        Append = 2
    }

    [DllImport(libX11)]
    private static extern int XChangeProperty(nint display,
        nint window,
        nint property,
        nint type,
        int format,
        PropertyMode mode,
        ref nint data,
        int nelements);

    #endregion

    /// <summary>
    /// Runs only on Kylin. It replaces the window's _NET_WM_WINDOW_TYPE with the notification type,
    /// using a display connection opened and closed on each call.
    /// </summary>
    public void CloseWindowAnimation(IntPtr windowHandle)
    {
        if (!OS.IsKylinOs) return;
        var display = X11.XOpenDisplay(null);
        var atomWindowTypeSplash = X11.XInternAtom(display,
            "_NET_WM_WINDOW_TYPE_NOTIFICATION",
            true);
        var atomWindowType = X11.XInternAtom(display,
            "_NET_WM_WINDOW_TYPE",
            true);
        // Format 32 with one element writes a single atom, which Xlib reads as a long, so nint
        // matches.
        XChangeProperty((nint)display,
            windowHandle,
            atomWindowType,
            XA_ATOM,
            32,
            PropertyMode.Replace,
            ref atomWindowTypeSplash,
            1);
        X11.XCloseDisplay(display);
    }
}
