using System;
using System.Runtime.InteropServices;

namespace JalviRa.Native.Linux.NativeHelpers;

/// <summary>
/// Sequential layout matches the Xlib XSetWindowAttributes struct; only the fields named by the
/// <see cref="SetWindowValuemask"/> passed with it are read.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct XSetWindowAttributes
{
    internal IntPtr background_pixmap;
    internal IntPtr background_pixel;
    internal IntPtr border_pixmap;
    internal IntPtr border_pixel;
    internal int bit_gravity;
    internal int win_gravity;
    internal int backing_store;
    internal IntPtr backing_planes;
    internal IntPtr backing_pixel;
    internal int save_under;
    internal IntPtr event_mask;
    internal IntPtr do_not_propagate_mask;
    internal int override_redirect;
    internal IntPtr colormap;
    internal IntPtr cursor;
}

/// <summary>
/// The Xlib CW* bits that say which fields of <see cref="XSetWindowAttributes"/> a call changes.
/// </summary>
[Flags]
internal enum SetWindowValuemask
{
    Nothing = 0,
    CWBackPixmap = 1,
    CWBackPixel = 2,
    CWBorderPixmap = 4,
    CWBorderPixel = 8,
    CWBitGravity = 16,
    CWWinGravity = 32,
    CWBackingStore = 64,
    CWBackingPlanes = 128,
    CWBackingPixel = 256,
    CWOverrideRedirect = 512,
    CWSaveUnder = 1024,
    CWEventMask = 2048,
    CWDontPropagate = 4096,
    CWColorMap = 8192,
    CWCursor = 16384,
}
