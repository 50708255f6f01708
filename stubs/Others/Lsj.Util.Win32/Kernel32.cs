// Replacement of Lsj.Util.Win32: the kernel32.dll calls JalviRa's Windows code makes.
using System.Runtime.InteropServices;
using Lsj.Util.Win32.BaseTypes;
using Lsj.Util.Win32.Enums;

namespace Lsj.Util.Win32;

public static class Kernel32
{
    private const string Kernel32Dll = "kernel32.dll";

    /// <summary>
    /// The last error of the last call of these classes on this thread (kept by the runtime, which
    /// may overwrite the thread's own between calls).
    /// </summary>
    public static SystemErrorCodes GetLastError() => (SystemErrorCodes)Marshal.GetLastPInvokeError();

    [DllImport(Kernel32Dll, SetLastError = true)]
    public static extern bool CloseHandle(HANDLE hObject);

    [DllImport(Kernel32Dll, SetLastError = true)]
    public static extern HANDLE OpenProcess(ProcessAccessRights dwDesiredAccess, bool bInheritHandle, uint dwProcessId);

    [DllImport(Kernel32Dll, SetLastError = true)]
    public static extern HANDLE GetCurrentProcess();

    /// <summary>
    /// Takes as many pages as it can out of the process's working set.
    /// </summary>
    [DllImport(Kernel32Dll, SetLastError = true, EntryPoint = "K32EmptyWorkingSet")]
    public static extern bool EmptyWorkingSet(HANDLE hProcess);
}
