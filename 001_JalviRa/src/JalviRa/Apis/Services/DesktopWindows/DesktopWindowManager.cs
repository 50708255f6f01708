/*
 * Lists user-visible top-level windows and brings a chosen one to the front, dispatching on the
 * operating system to the Linux or Windows half of this partial class. On Windows, each top-level
 * handle is filtered by visibility, virtual-screen overlap, cloaking, layered transparency and a
 * virtual-desktop probe. Each remaining handle is then paired with its process's main module path.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Immutable;
using System.Runtime.InteropServices;
using Avalonia;
using Lsj.Util.Win32;
using Lsj.Util.Win32.BaseTypes;
using Lsj.Util.Win32.Enums;
using Lsj.Util.Win32.Extensions;
using Lsj.Util.Win32.NativeUI;
using Lsj.Util.Win32.Structs;

#pragma warning disable CA1416

namespace JalviRa.Apis.Services.DesktopWindows;

/// <summary>
/// 管理当前桌面的所有窗口。
/// </summary>
public partial class DesktopWindowManager
{
    public Task<ImmutableArray<DesktopWindowInfo>> FindAllUserVisibleTopLevelWindowsAsync()
    {
        // Because the platform check runs inside Task.Run, an unsupported platform surfaces as a
        // faulted task with PlatformNotSupportedException, not as a throw from this call.
        return Task.Run(() =>
        {
            if (OperatingSystem.IsLinux())
            {
                var linuxWindows = new List<DesktopWindowInfo>();
                linuxWindows.AddRange(FindWindowsOnLinux());
                // The list is copied to a new array that nothing else references, and
                // AsImmutableArray wraps that array without another copy.
                return ImmutableCollectionsMarshal.AsImmutableArray(linuxWindows.ToArray());
            }

            if (OperatingSystem.IsWindows())
            {
                var windowsWindows = new List<DesktopWindowInfo>();
                windowsWindows.AddRange(FindWindowsOnWindows());
                return ImmutableCollectionsMarshal.AsImmutableArray(windowsWindows.ToArray());
            }

            throw new PlatformNotSupportedException();
        });
    }

    public void OpenWindow(nint id)
    {
        if (OperatingSystem.IsLinux())
        {
            OpenWindowOnLinux(id);
            return;
        }

        if (OperatingSystem.IsWindows())
        {
            OpenWindowOnWindows(id);
            return;
        }

        throw new PlatformNotSupportedException();
    }
}

public partial class DesktopWindowManager
{
    /// <summary>
    /// 打开指定编号的窗口，使其从后台置顶显示。
    /// </summary>
    private void OpenWindowOnWindows(nint hwnd)
    {
        // Restoring first un-minimizes the window, so bringing it to the foreground shows it at
        // its normal size.
        User32.ShowWindow(hwnd, ShowWindowCommands.SW_RESTORE);
        User32.SetForegroundWindow(hwnd);
    }

    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    private IEnumerable<DesktopWindowInfo> FindWindowsOnWindows()
    {
        var screenRect = GetScreenRect();
        var windows = WindowExtensions.GetAllTopLevelWindowHandle()
            .Select(x => GetWindowInfoForWindows(x, screenRect))
            .OfType<DesktopWindowInfo>();
        return windows;
    }

    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    private DesktopWindowInfo? GetWindowInfoForWindows(HWND handle, RECT screenRect)
    {
        var window = new Win32Window(handle);
        // Passing true keeps this process's own windows; passing false drops windows that are both
        // layered and click-through.
        if (!CheckIsWindowVisible(window, screenRect, true, false))
        {
            return null;
        }

        try
        {
            // MainModule can throw Win32Exception when access is denied, and GetProcessById throws
            // ArgumentException once the process has exited; both skip the window.
            var executable = Process.GetProcessById(window.ProcessID).MainModule?.FileName ?? "";
            if (string.IsNullOrWhiteSpace(window.Text)
                || string.IsNullOrWhiteSpace(executable))
            {
                // 其它进程或权限不足，忽略
                return null;
            }

            // Width and height come from edge differences; for example, left 100 and right 900
            // give a width of 800.
            return new DesktopWindowInfo()
            {
                Id = window.Handle,
                Title = window.Text,
                Bounds = new PixelRect(
                    window.Rect.left,
                    window.Rect.top,
                    window.Rect.right - window.Rect.left,
                    window.Rect.bottom - window.Rect.top),
                ExecutablePath = Process.GetProcessById(window.ProcessID).MainModule?.FileName ?? "",
            };
        }
        catch (Exception e) when (e is Win32Exception or ArgumentException)
        {
            return null;
        }
    }

    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    private static bool CheckIsWindowVisible(Win32Window w, RECT mustBeInRect,
        bool includeSelfProcess,
        bool includeLayeredTransparent)
    {
        if (!w.IsVisible)
        {
            return false;
        }

        if (!IntersectsWith(mustBeInRect, w.Rect))
        {
            return false;
        }

        if (w.DWMInfo.Cloaked != 0)
        {
            return false;
        }

        // HasFlag with the combined value is true only when both flags are set.
        if (!includeLayeredTransparent && w.WindowStylesEx.HasFlag(WindowStylesEx.WS_EX_TRANSPARENT | WindowStylesEx.WS_EX_LAYERED))
        {
            return false;
        }

        try
        {
            // Reading DesktopID serves as a probe: a COMException excludes the window, while a
            // platform lacking the call skips this check.
            _ = w.DesktopID;
        }
        catch (COMException)
        {
            return false;
        }
        catch (PlatformNotSupportedException)
        {
            // Window 10 不支持这个方法，直接跳过
        }

        if (!includeSelfProcess && !w.IsOtherProcess)
        {
            return false;
        }

        return true;
    }

    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    private static RECT GetScreenRect()
    {
        // The virtual screen spans all monitors; with a 1920-pixel monitor left of the primary, x
        // is -1920.
        var x = User32.GetSystemMetrics(SystemMetric.SM_XVIRTUALSCREEN);
        var y = User32.GetSystemMetrics(SystemMetric.SM_YVIRTUALSCREEN);
        var width = User32.GetSystemMetrics(SystemMetric.SM_CXVIRTUALSCREEN);
        var height = User32.GetSystemMetrics(SystemMetric.SM_CYVIRTUALSCREEN);
        return new RECT()
        {
            left = x,
            top = y,
            right = x + width,
            bottom = y + height,
        };
    }

    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    private static bool IntersectsWith(RECT rect, RECT other)
    {
        // The comparisons are inclusive, so rectangles that only share an edge, such as right 1920
        // and left 1920, count as intersecting.
        return rect.left <= other.right && rect.right >= other.left
                                        && rect.top <= other.bottom && rect.bottom >= other.top;
    }
}
