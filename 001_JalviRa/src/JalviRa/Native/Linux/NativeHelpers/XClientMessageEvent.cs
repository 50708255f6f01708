using System;
using System.Runtime.InteropServices;

namespace JalviRa.Native.Linux.NativeHelpers;

/// <summary>
/// Sequential layout matches the Xlib XClientMessageEvent struct with format 32: ptr1 to ptr5 are data.l[0] to
/// data.l[4].
/// </summary>
[System.Runtime.Versioning.SupportedOSPlatform("linux")]
[StructLayout(LayoutKind.Sequential)]
internal struct XClientMessageEvent
{
    internal XEventName type;
    internal IntPtr serial;
    internal int send_event;
    internal IntPtr display;
    internal IntPtr window;
    internal IntPtr message_type;
    internal int format;
    internal IntPtr ptr1, ptr2, ptr3, ptr4, ptr5;
}
