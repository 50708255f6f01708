/*
 * Windows screen wrapper that reads a monitor's GDI device name through Win32 GetMonitorInfo,
 * using the handle Avalonia exposes for the screen; Id stays null without a handle.
 */
using System;
using System.Runtime.InteropServices;
using Avalonia;
using Avalonia.Platform;
using DotNetCampus.Logging;
using Lsj.Util.Win32;
using Lsj.Util.Win32.BaseTypes;
using Lsj.Util.Win32.Structs;
using static Lsj.Util.Win32.User32;


namespace JalviRa.Native.Windows;

internal class WinScreenEx : IScreenEx
{
    /// <summary>
    /// cbSize must hold the MONITORINFOEX size so the call fills the extended fields; the call's
    /// result is discarded.
    /// </summary>
    private static MONITORINFOEX GetMonitorInfoEx(nint monitor)
    {
        var info = new MONITORINFOEX
        {
            cbSize = (DWORD)Marshal.SizeOf<MONITORINFOEX>()
        };
        _ = GetMonitorInfo((HMONITOR)monitor, ref info);
        return info;
    }


    public WinScreenEx(Avalonia.Platform.Screen screen)
    {
        var strScreen = screen?.TryGetPlatformHandle()?.Handle;
        if (strScreen.HasValue)
            Id = GetMonitorInfoEx(strScreen.Value).szDevice;
    }

    public string Id { get; }
}
