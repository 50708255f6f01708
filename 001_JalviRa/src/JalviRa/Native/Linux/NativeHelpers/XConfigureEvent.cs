using System;
using System.Runtime.InteropServices;

namespace JalviRa.Native.Linux.NativeHelpers;

/// <summary>
/// Sequential layout matches the Xlib XConfigureEvent struct (a window's new position and size).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct XConfigureEvent
{
    internal XEventName type;
    internal IntPtr serial;
    internal int send_event;
    internal IntPtr display;
    internal IntPtr xevent;
    internal IntPtr window;
    internal int x;
    internal int y;
    internal int width;
    internal int height;
    internal int border_width;
    internal IntPtr above;
    internal int override_redirect;
}
