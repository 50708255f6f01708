// Replacement of Sytazo.X11: Xlib's XEvent union and the two event structs JalviRa reads and
// writes, laid out as Xlib.h lays them out.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Sytazo.X11.BaseTypes;

namespace Sytazo.X11.Structs;

/// <summary>
/// The XEvent union: every member starts at offset 0, and the union is 24 longs long.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct XEvent
{
    [FieldOffset(0)] public int type;
    [FieldOffset(0)] public XClientMessageEvent xclient;
    [FieldOffset(0)] public XPropertyEvent xproperty;
    [FieldOffset(0)] private Pad _pad;

    [InlineArray(24)]
    private struct Pad
    {
        private nint _long;
    }
}

[StructLayout(LayoutKind.Sequential)]
public struct XClientMessageEvent
{
    public int type;
    public nuint serial;
    public Bool send_event;
    public P<Display> display;
    public Window window;
    public Atom message_type;
    public int format;
    public XClientMessageData data;
}

/// <summary>
/// The data of a client message as five longs (format 32).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct XClientMessageData
{
    public nint l0;
    public nint l1;
    public nint l2;
    public nint l3;
    public nint l4;
}

[StructLayout(LayoutKind.Sequential)]
public struct XPropertyEvent
{
    public int type;
    public nuint serial;
    public Bool send_event;
    public P<Display> display;
    public Window window;
    public Atom atom;
    public nuint time;
    public int state;
}
