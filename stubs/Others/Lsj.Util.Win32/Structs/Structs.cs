// Replacement of Lsj.Util.Win32: the Win32 structs JalviRa's Windows code passes, laid out as
// the Windows SDK lays them out.
using System.Runtime.InteropServices;
using Lsj.Util.Win32.BaseTypes;
using Lsj.Util.Win32.Enums;

namespace Lsj.Util.Win32.Structs;

[StructLayout(LayoutKind.Sequential)]
public struct RECT
{
    public int left;
    public int top;
    public int right;
    public int bottom;
}

[StructLayout(LayoutKind.Sequential)]
public struct POINT
{
    public int x;
    public int y;
}

/// <summary>
/// A new one has <see cref="length"/> set, as GetWindowPlacement asks.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct WINDOWPLACEMENT
{
    public uint length;
    public uint flags;
    public ShowWindowCommands showCmd;
    public POINT ptMinPosition;
    public POINT ptMaxPosition;
    public RECT rcNormalPosition;

    /// <summary>
    /// Only new WINDOWPLACEMENT() runs this constructor, so default(WINDOWPLACEMENT), an array
    /// element or an uninitialized field keeps length at 0.
    /// </summary>
    public WINDOWPLACEMENT() => length = (uint)Marshal.SizeOf<WINDOWPLACEMENT>();
}

/// <summary>
/// A new one has <see cref="cbSize"/> set, as GetWindowInfo asks.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct WINDOWINFO
{
    public uint cbSize;
    public RECT rcWindow;
    public RECT rcClient;
    public WindowStyles dwStyle;
    public WindowStylesEx dwExStyle;
    public uint dwWindowStatus;
    public uint cxWindowBorders;
    public uint cyWindowBorders;
    public ushort atomWindowType;
    public ushort wCreatorVersion;

    public WINDOWINFO() => cbSize = (uint)Marshal.SizeOf<WINDOWINFO>();
}

/// <summary>
/// No constructor presets cbSize here, unlike WINDOWPLACEMENT and WINDOWINFO, and GetMonitorInfo
/// fails unless the caller first sets it to Marshal.SizeOf&lt;MONITORINFOEX&gt;().
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct MONITORINFOEX
{
    public DWORD cbSize;
    public RECT rcMonitor;
    public RECT rcWork;
    public uint dwFlags;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string szDevice;
}

[StructLayout(LayoutKind.Sequential)]
public struct STARTUPINFO
{
    public uint cb;
    public nint lpReserved;
    public nint lpDesktop;
    public nint lpTitle;
    public uint dwX;
    public uint dwY;
    public uint dwXSize;
    public uint dwYSize;
    public uint dwXCountChars;
    public uint dwYCountChars;
    public uint dwFillAttribute;
    public uint dwFlags;
    public ushort wShowWindow;
    public ushort cbReserved2;
    public nint lpReserved2;
    public HANDLE hStdInput;
    public HANDLE hStdOutput;
    public HANDLE hStdError;
}

[StructLayout(LayoutKind.Sequential)]
public struct SECURITY_ATTRIBUTES
{
    public uint nLength;
    public nint lpSecurityDescriptor;
    public int bInheritHandle;
}

[StructLayout(LayoutKind.Sequential)]
public struct PROCESS_INFORMATION
{
    public HANDLE hProcess;
    public HANDLE hThread;
    public uint dwProcessId;
    public uint dwThreadId;
}
