// Replacement of Lsj.Util.Win32: the Win32 constants JalviRa's Windows code names, with the values
// of the Windows SDK.
using System.Runtime.InteropServices;

namespace Lsj.Util.Win32.Enums;

public enum ShowWindowCommands
{
    SW_HIDE = 0,
    SW_SHOWMINIMIZED = 2,
    SW_MAXIMIZE = 3,
    SW_SHOWMAXIMIZED = 3,
    SW_MINIMIZE = 6,
    SW_RESTORE = 9,
    SW_FORCEMINIMIZE = 11,
}

[Flags]
public enum SetWindowPosFlags : uint
{
    SWP_NOSIZE = 0x0001,
    SWP_NOZORDER = 0x0004,
    SWP_NOACTIVATE = 0x0010,
}

public enum SystemMetric
{
    SM_XVIRTUALSCREEN = 76,
    SM_YVIRTUALSCREEN = 77,
    SM_CXVIRTUALSCREEN = 78,
    SM_CYVIRTUALSCREEN = 79,
}

public enum WindowMessages : uint
{
    WM_CLOSE = 0x0010,
}

[Flags]
public enum WindowStyles : uint
{
    WS_MAXIMIZEBOX = 0x00010000,
    WS_MINIMIZEBOX = 0x00020000,
}

[Flags]
public enum WindowStylesEx : uint
{
    WS_EX_TRANSPARENT = 0x00000020,
    WS_EX_TOOLWINDOW = 0x00000080,
    WS_EX_LAYERED = 0x00080000,
}

public enum GetWindowLongIndexes
{
    GWL_STYLE = -16,
    GWL_EXSTYLE = -20,
}

public enum SystemErrorCodes : uint
{
    ERROR_SUCCESS = 0,
    ERROR_INSUFFICIENT_BUFFER = 122,
}

[Flags]
public enum ACCESS_MASK : uint
{
    MAXIMUM_ALLOWED = 0x02000000,
}

[Flags]
public enum ProcessAccessRights : uint
{
    PROCESS_QUERY_INFORMATION = 0x0400,
}

public enum TOKEN_TYPE
{
    TokenPrimary = 1,
}

public enum SECURITY_IMPERSONATION_LEVEL
{
    SecurityImpersonation = 2,
}

[Flags]
public enum LogonFlags : uint
{
    LOGON_WITH_PROFILE = 0x00000001,
}

/// <summary>
/// A WCHAR[64] inside a native struct. It sits here because its only user imports
/// Lsj.Util.Win32.Enums alone.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public unsafe struct ByValStringStructForSize64
{
    public fixed char Value[64];
}

/// <summary>
/// A WCHAR[128] inside a native struct (see <see cref="ByValStringStructForSize64"/>).
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public unsafe struct ByValStringStructForSize128
{
    public fixed char Value[128];
}
