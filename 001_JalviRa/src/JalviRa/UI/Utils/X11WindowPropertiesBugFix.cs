/*
 * On Linux, reapplies a window's Topmost and hidden-taskbar settings as X11 _NET_WM_STATE atoms.
 * FixRestoreWindowProperties collects the atoms that match the window's current settings.
 * ChangeWMAtoms merges them into the window's existing _NET_WM_STATE property and writes the
 * result back. It then has SendNetWMMessage send a client message to the root window, so the
 * window manager applies the same change.
 */
using Avalonia.Controls;
using JalviRa.Native.Linux.NativeHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using DotNetCampus.Logging;

namespace JalviRa.UI.Utils;

/// <summary>
/// 修复保存恢复后的 X11 窗口属性不会自动重置的问题。
/// </summary>
public static class X11WindowPropertiesBugFix
{
    /// <summary>
    /// 修复 Avalonia 保存与恢复窗口时传入的窗口属性不会自动重置的 Bug。
    /// </summary>
    /// <param name="window"></param>
    public static void FixRestoreWindowProperties(this Window window)
    {
        if (!OperatingSystem.IsLinux())
        {
            return;
        }

        List<IntPtr> atoms = [];

        if (window.Topmost)
        {
            // 置顶
            atoms.Add(X11Info.Current.Atoms._NET_WM_STATE_ABOVE);
        }

        if (!window.ShowInTaskbar)
        {
            // 不在任务栏显示
            atoms.Add(X11Info.Current.Atoms._NET_WM_STATE_SKIP_TASKBAR);
        }

        ChangeWMAtoms(window.TryGetPlatformHandle()!.Handle, true, atoms.ToArray());
    }

    [System.Runtime.Versioning.SupportedOSPlatform("linux")]
    private static unsafe void ChangeWMAtoms(IntPtr handle, bool enable, params IntPtr[] atoms)
    {
        // Only one or two atoms are accepted, matching the two property slots that follow the
        // action in the state client message; any other count throws.
        if (atoms.Length != 1 && atoms.Length != 2)
        {
            throw new ArgumentException();
        }

        IntPtr display = X11Info.Current.Display;
        X11Atoms x11Atoms = X11Info.Current.Atoms;

        // Reads up to 256 32-bit items of the current state list as atoms. The returned buffer is
        // copied into a set and freed before anything is written.
        XLib.XGetWindowProperty(display, handle, x11Atoms._NET_WM_STATE, 0, 256, false, (IntPtr) PropertyType.XA_ATOM, out _,
            out var _, out nint nitems, out _, out nint prop);
        IntPtr* current = (IntPtr*) prop.ToPointer();
        var stateAtoms = new HashSet<IntPtr>();

        for (int i = 0; i < nitems.ToInt64(); ++i)
        {
            stateAtoms.Add(*(current + i));
        }

        XLib.XFree(prop);

        foreach (var atom in atoms)
        {
            if (enable)
            {
                stateAtoms.Add(atom);
            }
            else
            {
                stateAtoms.Remove(atom);
            }
        }

        // Replace mode writes the whole merged set, so states already present are kept and
        // duplicates collapse. XFlush then sends the request before the client message goes out.
        XLib.XChangeProperty(display, handle, x11Atoms._NET_WM_STATE,
            (IntPtr) PropertyType.XA_ATOM, 32, PropertyMode.Replace, stateAtoms.ToArray(), stateAtoms.Count);
        XLib.XFlush(display);

        // The first value is the _NET_WM_STATE action, 1 to add and 0 to remove, followed by the
        // atoms themselves.
        SendNetWMMessage(handle, x11Atoms._NET_WM_STATE, (IntPtr) (enable ? 1 : 0), atoms[0], atoms.Length > 1 ? atoms[1] : IntPtr.Zero,
            atoms.Length > 2 ? atoms[2] : IntPtr.Zero, atoms.Length > 3 ? atoms[3] : IntPtr.Zero);
    }

    [System.Runtime.Versioning.SupportedOSPlatform("linux")]
    private static void SendNetWMMessage(IntPtr windowId, IntPtr message_type, IntPtr l0, IntPtr? l1 = null, IntPtr? l2 = null,
        IntPtr? l3 = null, IntPtr? l4 = null)
    {
        var xevent = new XEvent()
        {
            ClientMessageEvent =
            {
                type = XEventName.ClientMessage,
                send_event = 1,
                window = windowId,
                message_type = message_type,
                format = 32,
                ptr1 = l0,
                ptr2 = l1 ?? IntPtr.Zero,
                ptr3 = l2 ?? IntPtr.Zero,
                ptr4 = l3 ?? IntPtr.Zero,
            },
        };
        xevent.ClientMessageEvent.ptr4 = l4 ?? IntPtr.Zero;

        // The message goes to the root window with the substructure masks, which is where a window
        // manager receives client state requests.
        XLib.XSendEvent(X11Info.Current.Display, X11Info.Current.RootWindow, false,
            new IntPtr((int) EventMask.SubstructureRedirectMask | (int) EventMask.SubstructureNotifyMask), ref xevent);
    }
}
