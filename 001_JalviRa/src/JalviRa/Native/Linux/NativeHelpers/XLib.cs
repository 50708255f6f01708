/*
 * Declares P/Invoke bindings to libX11 and the libXext shape extension, with enums and a rectangle
 * struct laid out to match their native values, so Linux window code can open a display, intern
 * atoms, read and write window properties and class hints, map, raise, iconify, focus and reshape
 * windows, and send events. Enum values come from declaration order, so reordering members changes
 * what native code receives.
 */
using System;
using System.Runtime.InteropServices;

namespace JalviRa.Native.Linux.NativeHelpers;

/// <summary>
/// Replace, Prepend and Append become 0, 1 and 2, the Xlib PropModeReplace, PropModePrepend and
/// PropModeAppend values.
/// </summary>
internal enum PropertyMode
{
    Replace,
    Prepend,
    Append
}

/// <summary>
/// None, PointerRoot and Parent become 0, 1 and 2, matching Xlib's RevertTo constants.
/// </summary>
internal enum RevertTo
{
    None,
    PointerRoot,
    Parent,
}

internal static partial class XLib
{
    private const string libX11 = "libX11.so.6";
    private const string libXext = "libXext.so.6";

    /// <summary>
    /// Two shorts then two unsigned shorts, 8 bytes, in Xlib's XRectangle order; structs default to
    /// sequential layout.
    /// </summary>
    public struct XRectangle
    {
        public short x, y;
        public ushort width, height;
    }

    public enum ShapeKind
    {
        Bounding,
        Clip,
        Input
    }

    public enum ShapeOp
    {
        Set,
        Union,
        Intersect,
        Subtract,
        Invert
    }

    public enum Ordering
    {
        UnSorted,
        YSorted,
        YXSorted,
        YXBanded,
    }

    /// <summary>
    /// nRects must equal the count of rectangles behind the pointer; nRects 0 with Set gives an
    /// empty region of the chosen kind.
    /// </summary>
    [LibraryImport(libXext)]
    public static unsafe partial void XShapeCombineRectangles(IntPtr display, IntPtr dest, ShapeKind destKind, int xOff,
        int yOff, XRectangle* rectangles, int nRects, ShapeOp op, Ordering ordering);

    /// <summary>
    /// nelements counts items, not bytes; with format 32 Xlib reads each item as a C long, the size
    /// of IntPtr on 64-bit Linux.
    /// </summary>
    [DllImport(libX11)]
    public static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format,
        PropertyMode mode, IntPtr[] data, int nelements);

    [DllImport(libX11)]
    public static extern int XChangeWindowAttributes(IntPtr display, IntPtr window, SetWindowValuemask valuemask,
        in XSetWindowAttributes attributes);

    [DllImport(libX11)]
    public static extern int XCloseDisplay(IntPtr display);

    [DllImport(libX11)]
    public static extern IntPtr XDefaultRootWindow(IntPtr display);

    [DllImport(libX11)]
    public static extern int XDefaultScreen(IntPtr display);

    [DllImport(libX11)]
    public static extern int XFlush(IntPtr display);

    [DllImport(libX11)]
    public static extern int XFree(IntPtr data);

    [DllImport(libX11)]
    public static extern bool XGetClassHint(IntPtr display, IntPtr window, out XClassHint class_hints_return);

    [DllImport(libX11)]
    public static extern int XIconifyWindow(IntPtr display, IntPtr window, int screen_number);

    [DllImport(libX11)]
    public static extern IntPtr XSelectInput(IntPtr display, IntPtr window, IntPtr mask);

    [DllImport(libX11)]
    public static extern int XSetClassHint(IntPtr display, IntPtr window, in XClassHint class_hints);

    [DllImport(libX11)]
    public static extern int XGetInputFocus(IntPtr display, out IntPtr window, out RevertTo revert_to);

    /// <summary>
    /// Offset and length count 32-bit units; the returned prop buffer belongs to Xlib and is
    /// released with XFree.
    /// </summary>
    [DllImport(libX11)]
    public static extern int XGetWindowProperty(
        IntPtr display,
        IntPtr window,
        IntPtr atom,
        IntPtr long_offset,
        IntPtr long_length,
        bool delete,
        IntPtr req_type,
        out IntPtr actual_type,
        out int actual_format,
        out IntPtr nitems,
        out IntPtr bytes_after,
        out IntPtr prop);

    /// <summary>
    /// With only_if_exists true, a name not yet interned yields zero instead of a new atom.
    /// </summary>
    [DllImport(libX11)]
    public static extern IntPtr XInternAtom(IntPtr display, string atom_name, bool only_if_exists);

    [DllImport(libX11)]
    public static extern int XInternAtoms(IntPtr display, string[] atom_names, int atom_count, bool only_if_exists,
        IntPtr[] atoms);

    [DllImport(libX11)]
    public static extern int XMapRaised(IntPtr display, IntPtr window);

    [DllImport(libX11)]
    public static extern int XMapWindow(IntPtr display, IntPtr window);

    [DllImport(libX11)]
    public static extern IntPtr XNextEvent(IntPtr display, out XEvent xevent);

    /// <summary>
    /// Passing zero opens the display named by the DISPLAY environment variable; a zero result
    /// means the connection failed.
    /// </summary>
    [DllImport(libX11)]
    public static extern IntPtr XOpenDisplay(IntPtr display);

    [DllImport(libX11)]
    public static extern int XRaiseWindow(IntPtr display, IntPtr window);

    [DllImport(libX11)]
    public static extern IntPtr XRootWindow(IntPtr display, int screen_number);

    [DllImport(libX11)]
    public static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr event_mask,
        ref IntPtr send_event);

    [DllImport(libX11)]
    public static extern int XSendEvent(IntPtr display,
        IntPtr window,
        bool propagate,
        IntPtr event_mask,
        ref XEvent send_event);

    [DllImport(libX11)]
    public static extern int XSetInputFocus(IntPtr display, IntPtr window, RevertTo revert_to, IntPtr time);

    [DllImport(libX11)]
    public static extern int XUnmapWindow(IntPtr display, IntPtr window);
}
