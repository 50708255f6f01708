// Replacement of Lsj.Util.Win32: a top-level window and what JalviRa's Windows code reads of it.
using System.Runtime.InteropServices;
using Lsj.Util.Win32.BaseTypes;
using Lsj.Util.Win32.Enums;
using Lsj.Util.Win32.Structs;

namespace Lsj.Util.Win32.NativeUI;

public sealed class Win32Window(HWND handle)
{
    public HWND Handle { get; } = handle;

    /// <summary>
    /// The window's bounds in screen coordinates; empty when it can't be read.
    /// </summary>
    public RECT Rect => User32.GetWindowRect(Handle, out var rect) ? rect : default;

    public string Text
    {
        get
        {
            var buffer = new char[User32.GetWindowTextLength(Handle) + 1];
            return new string(buffer, 0, User32.GetWindowText(Handle, buffer, buffer.Length));
        }
    }

    public int ProcessID
    {
        get
        {
            _ = User32.GetWindowThreadProcessId(Handle, out var processId);
            return (int)processId;
        }
    }

    public bool IsVisible => User32.IsWindowVisible(Handle);

    public bool IsOtherProcess => ProcessID != Environment.ProcessId;

    public WindowStylesEx WindowStylesEx => (WindowStylesEx)User32.GetWindowLong(Handle, GetWindowLongIndexes.GWL_EXSTYLE);

    /// <summary>
    /// What the desktop window manager tells of the window.
    /// </summary>
    public DwmWindowInfo DWMInfo => new(Handle);

    /// <summary>
    /// The virtual desktop the window is on. Throws <see cref="COMException"/> for a window on none,
    /// <see cref="PlatformNotSupportedException"/> where Windows has no virtual desktops.
    /// </summary>
    public Guid DesktopID
    {
        get
        {
            if (!OperatingSystem.IsWindowsVersionAtLeast(10)
                || Type.GetTypeFromCLSID(new Guid("aa509086-5ca9-4c25-8f95-589d3c07b48a")) is not { } managerType)
            {
                throw new PlatformNotSupportedException("Virtual desktops need Windows 10.");
            }

            var manager = (IVirtualDesktopManager)Activator.CreateInstance(managerType)!;
            try
            {
                return manager.GetWindowDesktopId(Handle);
            }
            finally
            {
                Marshal.ReleaseComObject(manager);
            }
        }
    }

    [ComImport, Guid("a5cd92ff-29be-454c-8d04-d82879fb3f1b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface IVirtualDesktopManager
    {
        [return: MarshalAs(UnmanagedType.Bool)]
        bool IsWindowOnCurrentVirtualDesktop(nint topLevelWindow);

        Guid GetWindowDesktopId(nint topLevelWindow);
    }
}

/// <summary>
/// Window attributes of the desktop window manager (dwmapi.dll).
/// </summary>
public readonly struct DwmWindowInfo
{
    private const int DWMWA_CLOAKED = 14;

    internal DwmWindowInfo(HWND handle)
    {
        _ = DwmGetWindowAttribute(handle, DWMWA_CLOAKED, out var cloaked, sizeof(uint));
        Cloaked = cloaked;
    }

    /// <summary>
    /// Not 0 when the window is cloaked (on another virtual desktop, a suspended app...); 0 when
    /// it isn't or can't be read.
    /// </summary>
    public uint Cloaked { get; }

    [DllImport("dwmapi.dll")]
    private static extern int DwmGetWindowAttribute(HWND hwnd, int dwAttribute, out uint pvAttribute, int cbAttribute);
}
