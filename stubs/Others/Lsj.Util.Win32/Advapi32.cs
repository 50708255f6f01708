// Replacement of Lsj.Util.Win32: the advapi32.dll calls JalviRa's Windows code makes.
using System.Runtime.InteropServices;
using Lsj.Util.Win32.BaseTypes;
using Lsj.Util.Win32.Enums;
using Lsj.Util.Win32.Structs;

namespace Lsj.Util.Win32;

public static class Advapi32
{
    private const string Advapi32Dll = "advapi32.dll";

    [DllImport(Advapi32Dll, SetLastError = true)]
    public static extern bool OpenProcessToken(HANDLE ProcessHandle, ACCESS_MASK DesiredAccess, out HANDLE TokenHandle);

    [DllImport(Advapi32Dll, SetLastError = true)]
    public static extern bool DuplicateTokenEx(HANDLE hExistingToken, ACCESS_MASK dwDesiredAccess, ref SECURITY_ATTRIBUTES lpTokenAttributes,
        SECURITY_IMPERSONATION_LEVEL ImpersonationLevel, TOKEN_TYPE TokenType, out HANDLE phNewToken);

    /// <summary>
    /// Starts a process with a token. The command line is copied first, as the call may write to it.
    /// </summary>
    public static bool CreateProcessWithTokenW(HANDLE hToken, LogonFlags dwLogonFlags, nint lpApplicationName, string lpCommandLine,
        uint dwCreationFlags, nint lpEnvironment, string? lpCurrentDirectory, ref STARTUPINFO lpStartupInfo,
        out PROCESS_INFORMATION lpProcessInformation) =>
        CreateProcessWithTokenW(hToken, dwLogonFlags, lpApplicationName, (lpCommandLine + '\0').ToCharArray(), dwCreationFlags,
            lpEnvironment, lpCurrentDirectory, ref lpStartupInfo, out lpProcessInformation);

    [DllImport(Advapi32Dll, SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern bool CreateProcessWithTokenW(HANDLE hToken, LogonFlags dwLogonFlags, nint lpApplicationName, char[] lpCommandLine,
        uint dwCreationFlags, nint lpEnvironment, string? lpCurrentDirectory, ref STARTUPINFO lpStartupInfo,
        out PROCESS_INFORMATION lpProcessInformation);
}
