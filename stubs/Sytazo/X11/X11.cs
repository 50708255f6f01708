// Replacement of Sytazo.X11: the Xlib calls JalviRa makes, declared on libX11.so.6 with the typed
// Atom/Window/Bool/P<Display> wrappers of Sytazo.X11.BaseTypes.
using System.Runtime.InteropServices;
using Sytazo.X11.BaseTypes;
using Sytazo.X11.Structs;

namespace Sytazo.X11;

/// <summary>
/// Xlib functions of libX11.so.6.
/// </summary>
public static class X11
{
    private const string LibX11 = "libX11.so.6";

    /// <summary>
    /// SubstructureNotifyMask (X.h), for <see cref="XSendEvent"/> to the root window.
    /// </summary>
    public const nint SubstructureNotifyMask = 1 << 19;

    /// <summary>
    /// SubstructureRedirectMask (X.h), for <see cref="XSendEvent"/> to the root window.
    /// </summary>
    public const nint SubstructureRedirectMask = 1 << 20;

    /// <summary>
    /// Opens a connection to the X server; <paramref name="displayName"/> null means $DISPLAY.
    /// Returns a zero pointer when the server can't be reached.
    /// </summary>
    [DllImport(LibX11)]
    public static extern P<Display> XOpenDisplay(string? displayName);

    [DllImport(LibX11)]
    public static extern int XCloseDisplay(P<Display> display);

    [DllImport(LibX11)]
    public static extern int XFlush(P<Display> display);

    [DllImport(LibX11)]
    public static extern Window XDefaultRootWindow(P<Display> display);

    /// <summary>
    /// Returns the atom of <paramref name="atomName"/>, or 0 when <paramref name="onlyIfExists"/>
    /// is set and the atom doesn't exist yet.
    /// </summary>
    [DllImport(LibX11)]
    public static extern nint XInternAtom(P<Display> display, string atomName, Bool onlyIfExists);

    [DllImport(LibX11)]
    public static extern int XSendEvent(P<Display> display, Window window, Bool propagate, nint eventMask, ref XEvent eventSend);

    [DllImport(LibX11)]
    public static extern int XSelectInput(P<Display> display, Window window, nint eventMask);

    /// <summary>
    /// Blocks until an event arrives and copies it into <paramref name="eventReturn"/>.
    /// </summary>
    [DllImport(LibX11)]
    public static extern int XNextEvent(P<Display> display, ref XEvent eventReturn);

    /// <summary>
    /// Reads a window property; returns 0 (Success) when the request went through. The data in
    /// <paramref name="prop"/> is freed with <see cref="XFree"/>.
    /// </summary>
    [DllImport(LibX11)]
    public static extern int XGetWindowProperty(P<Display> display, Window window, Atom property, nint longOffset, nint longLength,
        Bool delete, Atom reqType, out Atom actualTypeReturn, out int actualFormatReturn, out nuint nitemsReturn,
        out nuint bytesAfterReturn, out nint prop);

    [DllImport(LibX11)]
    public static extern int XFree(nint data);
}

/// <summary>
/// Event masks of X.h for <see cref="X11.XSelectInput"/>.
/// </summary>
public static class Constants
{
    public const nint PropertyChangeMask = 1 << 22;
}

/// <summary>
/// Event types of X.h.
/// </summary>
public enum XEventName
{
    ClientMessage = 33,
}
