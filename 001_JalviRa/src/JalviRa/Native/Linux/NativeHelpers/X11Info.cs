/*
 * Opens a connection to the default X display and caches its screen, its root windows and an
 * X11Atoms built from it; Current builds one shared instance on first use.
 */
using System;

namespace JalviRa.Native.Linux.NativeHelpers;

internal class X11Info
{
    public X11Info()
    {
        Display = XLib.XOpenDisplay(0);
        Screen = XLib.XDefaultScreen(Display);
        DefaultRootWindow = XLib.XDefaultRootWindow(Display);
        RootWindow = XLib.XRootWindow(Display, Screen);
        Atoms = new X11Atoms(Display);
    }

    public nint Display { get; }

    public int Screen { get; }

    public nint RootWindow { get; }

    public nint DefaultRootWindow { get; }

    public X11Atoms Atoms { get; }

    public static X11Info Current { get; } = new();
}
