using System;

namespace JalviRa.Native.Linux.NativeHelpers;

/// <summary>
/// The Xlib event mask bits (X.h) that select which events a window reports.
/// </summary>
[Flags]
internal enum EventMask
{
    NoEventMask = 0,
    KeyPressMask = 1 << 0,
    KeyReleaseMask = 1 << 1,
    ButtonPressMask = 1 << 2,
    ButtonReleaseMask = 1 << 3,
    EnterWindowMask = 1 << 4,
    LeaveWindowMask = 1 << 5,
    PointerMotionMask = 1 << 6,
    PointerMotionHintMask = 1 << 7,
    Button1MotionMask = 1 << 8,
    Button2MotionMask = 1 << 9,
    Button3MotionMask = 1 << 10,
    Button4MotionMask = 1 << 11,
    Button5MotionMask = 1 << 12,
    ButtonMotionMask = 1 << 13,
    KeymapStateMask = 1 << 14,
    ExposureMask = 1 << 15,
    VisibilityChangeMask = 1 << 16,
    StructureNotifyMask = 1 << 17,
    ResizeRedirectMask = 1 << 18,
    SubstructureNotifyMask = 1 << 19,
    SubstructureRedirectMask = 1 << 20,
    FocusChangeMask = 1 << 21,
    PropertyChangeMask = 1 << 22,
    ColormapChangeMask = 1 << 23,
    OwnerGrabButtonMask = 1 << 24,
}

/// <summary>
/// Predefined atoms (Xatom.h) used as property types.
/// </summary>
internal enum PropertyType
{
    XA_ATOM = 4,
    XA_CARDINAL = 6,
    XA_INTEGER = 19,
    XA_STRING = 31,
    XA_WINDOW = 33,
}

/// <summary>
/// The atoms the app uses on one display: the predefined ones as constants, the others interned once with
/// XInternAtoms.
/// </summary>
internal class X11Atoms
{
    public readonly IntPtr AnyPropertyType = IntPtr.Zero;
    public readonly IntPtr XA_INTEGER = (IntPtr) PropertyType.XA_INTEGER;

    public readonly IntPtr _NET_WM_STATE;
    public readonly IntPtr _NET_WM_STATE_ABOVE;
    public readonly IntPtr _NET_WM_STATE_SKIP_TASKBAR;
    public readonly IntPtr _NET_WM_ICON;
    public readonly IntPtr EDID;

    public X11Atoms(IntPtr display)
    {
        string[] names = ["_NET_WM_STATE", "_NET_WM_STATE_ABOVE", "_NET_WM_STATE_SKIP_TASKBAR", "_NET_WM_ICON", "EDID"];
        var atoms = new IntPtr[names.Length];
        XLib.XInternAtoms(display, names, names.Length, false, atoms);
        _NET_WM_STATE = atoms[0];
        _NET_WM_STATE_ABOVE = atoms[1];
        _NET_WM_STATE_SKIP_TASKBAR = atoms[2];
        _NET_WM_ICON = atoms[3];
        EDID = atoms[4];
    }
}
