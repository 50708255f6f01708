// Replacement of Lsj.Util.Win32: the user32.dll calls JalviRa's Windows code makes. Every call
// keeps its last error for Kernel32.GetLastError.
using System.Runtime.InteropServices;
using Lsj.Util.Win32.BaseTypes;
using Lsj.Util.Win32.Enums;
using Lsj.Util.Win32.Structs;

namespace Lsj.Util.Win32;

public static class User32
{
    private const string User32Dll = "user32.dll";

    [DllImport(User32Dll, SetLastError = true)]
    public static extern bool GetWindowRect(HWND hWnd, out RECT lpRect);

    [DllImport(User32Dll, SetLastError = true)]
    public static extern bool SetWindowPos(HWND hWnd, HWND hWndInsertAfter, int X, int Y, int cx, int cy, SetWindowPosFlags uFlags);

    [DllImport(User32Dll, SetLastError = true)]
    public static extern bool GetWindowPlacement(HWND hWnd, ref WINDOWPLACEMENT lpwndpl);

    [DllImport(User32Dll, SetLastError = true)]
    public static extern bool ShowWindow(HWND hWnd, ShowWindowCommands nCmdShow);

    [DllImport(User32Dll, SetLastError = true)]
    public static extern bool SetForegroundWindow(HWND hWnd);

    /// <summary>
    /// Returns the thread that created the window, and its process in <paramref name="lpdwProcessId"/>.
    /// </summary>
    [DllImport(User32Dll, SetLastError = true)]
    public static extern uint GetWindowThreadProcessId(HWND hWnd, out uint lpdwProcessId);

    [DllImport(User32Dll, SetLastError = true)]
    public static extern HWND GetShellWindow();

    [DllImport(User32Dll, SetLastError = true)]
    public static extern int GetSystemMetrics(SystemMetric nIndex);

    [DllImport(User32Dll, SetLastError = true)]
    public static extern bool GetWindowInfo(HWND hwnd, ref WINDOWINFO pwi);

    [DllImport(User32Dll, SetLastError = true)]
    public static extern bool IsWindowVisible(HWND hWnd);

    [DllImport(User32Dll, SetLastError = true, EntryPoint = "PostMessageW")]
    public static extern bool PostMessage(HWND hWnd, WindowMessages Msg, nint wParam, nint lParam);

    /// <summary>
    /// GetWindowLongPtrW (64-bit Windows).
    /// </summary>
    [DllImport(User32Dll, SetLastError = true, EntryPoint = "GetWindowLongPtrW")]
    public static extern nint GetWindowLong(HWND hWnd, GetWindowLongIndexes nIndex);

    /// <summary>
    /// SetWindowLongPtrW (64-bit Windows); returns the value before.
    /// </summary>
    [DllImport(User32Dll, SetLastError = true, EntryPoint = "SetWindowLongPtrW")]
    public static extern nint SetWindowLong(HWND hWnd, GetWindowLongIndexes nIndex, nint dwNewLong);

    [DllImport(User32Dll, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "GetMonitorInfoW")]
    public static extern bool GetMonitorInfo(HMONITOR hMonitor, ref MONITORINFOEX lpmi);

    internal delegate bool EnumWindowsProc(HWND hWnd, nint lParam);

    [DllImport(User32Dll, SetLastError = true)]
    internal static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, nint lParam);

    [DllImport(User32Dll, SetLastError = true)]
    internal static extern HWND GetDesktopWindow();

    [DllImport(User32Dll, SetLastError = true, EntryPoint = "GetWindowTextLengthW")]
    internal static extern int GetWindowTextLength(HWND hWnd);

    [DllImport(User32Dll, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "GetWindowTextW")]
    internal static extern int GetWindowText(HWND hWnd, char[] lpString, int nMaxCount);

    [DllImport(User32Dll, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "GetClassNameW")]
    internal static extern int GetClassName(HWND hWnd, char[] lpClassName, int nMaxCount);
}
