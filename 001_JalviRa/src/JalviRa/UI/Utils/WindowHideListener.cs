/*
 * Registers a callback for when a window is hidden. On Linux it is forwarded to XEventListener as
 * an unmap notification for the window's native handle; on any other platform only a debug message
 * is logged.
 */
using JalviRa.Native.Linux.NativeHelpers;
using DotNetCampus.Logging;
using System;
using Avalonia.Controls;

namespace JalviRa.UI.Utils;

/// <summary>
/// 监听窗口隐藏事件
/// </summary>
public static class WindowHideListener
{
    public static void RegisterWindowHide(this Window window, Action onWindowHide)
    {
        if (OperatingSystem.IsLinux())
        {
            RegisterWindowUnmapNotify(window.TryGetPlatformHandle()!.Handle, onWindowHide);
        }
        else
        {
            Log.Debug($"[{nameof(WindowHideListener)}] 未实现对应平台的隐藏监听。");
        }
    }

    [System.Runtime.Versioning.SupportedOSPlatform("linux")]
    private static void RegisterWindowUnmapNotify(IntPtr window, Action onWindowHide)
    {
        XEventListener.Instance.RegisterWindowUnmapNotify(window, onWindowHide);
    }
}
