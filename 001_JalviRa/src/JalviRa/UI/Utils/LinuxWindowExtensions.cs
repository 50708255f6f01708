/*
 * Sets or clears the X11 override-redirect flag on an Avalonia window, which tells the window
 * manager not to manage that window; the call does nothing on other operating systems.
 */
using System;
using Avalonia.Controls;
using JalviRa.Native.Linux.NativeHelpers;
using JalviRa.Native.Linux.NativeWrappers;

namespace JalviRa.UI.Utils;

public static class LinuxWindowExtensions
{
    public static void OverrideRedirect(this Window window, bool value)
    {
        if (!OperatingSystem.IsLinux()) return;
        using var xdisplay = XDisplay.Open(0);
        var xwindow = window.TryGetPlatformHandle()!.Handle;
        var xdisplayHandle = (nint)xdisplay;
        var xwindowHandle = xwindow;
        var attributes = new XSetWindowAttributes
        {
            override_redirect = value ? 1 : 0,
        };
        // The CWOverrideRedirect mask makes X apply only that one field of the attributes.
        XLib.XChangeWindowAttributes(
            xdisplayHandle,
            xwindowHandle,
            SetWindowValuemask.CWOverrideRedirect,
            in attributes
        );
    }
}
