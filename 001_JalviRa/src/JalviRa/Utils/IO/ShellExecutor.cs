/*
 * Starts external programs that keep running apart from the calling process, choosing a method per
 * OS. On Linux it hands the program to sh with nohup and a trailing &; on Windows it either
 * shell-executes or, on the reduced-rights path, launches with a primary token copied from the
 * desktop shell process so an elevated caller starts an unelevated child. The async methods only
 * run the matching synchronous method on the thread pool. Helpers also run a sh command and return
 * its output, launch a program from the real 64-bit system directory, and read pointer-sized
 * values or Base64 text from streams using pooled buffers.
 */
using DotNetCampus.Logging;
using Lsj.Util.Win32;
using Lsj.Util.Win32.BaseTypes;
using Lsj.Util.Win32.Enums;
using Lsj.Util.Win32.Structs;
using System.Buffers;
using System.Buffers.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace JalviRa.Utils.IO;

public static class ShellExecutor
{
    /// <summary>
    /// 启动一个外部进程。（与主进程无关联）
    /// 通常用于带着老师当前的身份启动外部程序。
    /// </summary>
    public static Task StartProcessBackgroundAsync(string executablePath, string arguments)
        => Task.Run(() => StartProcessBackground(executablePath, arguments));

    /// <summary>
    /// 启动一个外部进程。（与主进程无关联）
    /// 如果主进程以管理员权限运行，则该进程也将保持管理员权限运行。
    /// </summary>
    public static void StartProcessBackground(string executablePath, string arguments)
    {
        // Linux takes the nohup route because shell execute is not used there; every other OS,
        // Windows included, goes through shell execute with the caller's rights.
        if (OperatingSystem.IsLinux())
        {
            RunNohupLinuxBash(executablePath, arguments);
        }
        else
        {
            // 对于 Windows OS，默认使用自带的. NET 方式启动项目，这无需任何第三方程序支持。
            // 对于除了 Windows OS 的其他 OS，几乎也都拥有和 Windows OS 一样的启动方式。
            Process.Start(new ProcessStartInfo(executablePath) { Arguments = arguments, UseShellExecute = true });
        }
    }

    /// <summary>
    /// 启动一个外部进程。并以启动器进程的令牌（即：以 Explorer.exe 进程的权限）启动。（与主进程无关联）
    /// 如果主进程以管理员权限运行，则该进程将以普通 Token 运行。
    /// </summary>
    public static Task StartProcessWithNormalAccessRightsBackgroundAsync(string executablePath, string arguments)
        => Task.Run(() => StartProcessWithNormalAccessRightsBackground(executablePath, arguments));

    /// <summary>
    /// 启动一个外部进程。并以启动器进程的令牌（即：以 Explorer.exe 进程的权限）启动。（与主进程无关联）
    /// 如果主进程以管理员权限运行，则该进程将以普通 Token 运行。
    /// </summary>
    public static void StartProcessWithNormalAccessRightsBackground(string executablePath, string arguments)
    {
        if (OperatingSystem.IsLinux())
        {
            RunNohupLinuxBash(executablePath, arguments);
        }
        else if (OperatingSystem.IsWindows())
        {
            // On Windows the token-based launch is used; its bool result is not passed on to
            // callers of this method.
            StartProcessWithShellProcessToken(executablePath, arguments);
        }
        else
        {
            // Other platforms shell-execute with the working directory set to the program's own
            // folder.
            Process.Start(new ProcessStartInfo(executablePath)
            {
                Arguments = arguments,
                UseShellExecute = true,
                WorkingDirectory = Path.GetDirectoryName(executablePath),
            });
        }
    }

    /// <summary>
    /// 在 Linux OS 下运行 bash 命令。
    /// </summary>
    [System.Runtime.Versioning.SupportedOSPlatform("linux")]
    public static string RunLinuxBash(string command)
    {
        // 配置进程信息
        var startInfo = new ProcessStartInfo
        {
            FileName = "/bin/sh",
            Arguments = $"-c \"{command}\"",
            UseShellExecute = false,
            RedirectStandardOutput = true,
        };
        // Process.Start may return null; the method then logs and returns an empty string, which
        // looks the same as a command that printed nothing.
        var process = Process.Start(startInfo);
        if (process == null)
        {
            Log.Info("Failed to start sh process.");
            return "";
        }

        // 读取输出
        var output = process.StandardOutput.ReadToEnd();

        // Stdout is drained before waiting; waiting first could block forever once the output pipe
        // buffer filled.
        process.WaitForExit();

        return output;
    }

    /// <summary>
    /// Wrapping the call in nohup with &amp; lets sh exit at once while the program keeps running.
    /// For "/opt/a/app" and "--x" the shell runs "nohup /opt/a/app --x &amp;" with working
    /// directory "/opt/a".
    /// </summary>
    [System.Runtime.Versioning.SupportedOSPlatform("linux")]
    public static void RunNohupLinuxBash(string executablePath, string arguments = "")
    {
        // 配置进程信息
        var startInfo = new ProcessStartInfo
        {
            FileName = "/bin/sh",
            Arguments = $"-c \"nohup {executablePath} {arguments} &\"",
            UseShellExecute = true,
            WorkingDirectory = Path.GetDirectoryName(executablePath),
        };
        // The returned Process is neither kept nor awaited, so start failures inside the shell are
        // not seen here.
        Process.Start(startInfo);
    }

    /// <summary>
    /// 启动 Windows 系统自带的软件。
    /// </summary>
    /// <param name="exeName">只需写软件全名即可，此处需要保留后缀名。如：<code>"notepad.exe"</code></param>
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    public static void StartSystemPlatformProcessOnWindows(string exeName, string arguments)
    {
        var systemRoot = Environment.SystemDirectory;
        // A 32-bit process on a 64-bit Windows has System32 redirected to SysWOW64; the Sysnative
        // alias reaches the real 64-bit system folder instead.
        if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
        {
            // 如果进程是 32 位（SysWOW64）的，强行转换为 64 位（Sysnative）目录
            systemRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Sysnative");
        }

        // The bare name is joined to the chosen folder, e.g. "notepad.exe" becomes
        // "<systemRoot>\notepad.exe", which is also the working directory.
        var programPath = Path.Combine(systemRoot, exeName);
        Process.Start(new ProcessStartInfo
            {
                FileName = programPath,
                Arguments = arguments,
                WorkingDirectory = systemRoot,
                UseShellExecute = true
            }
        );
    }

    /// <summary>
    /// 尝试使用当前 Windows 桌面进程的权限启动进程 <paramref name="fileName"/>
    /// </summary>
    /// <param name="fileName">可执行文件路径</param>
    /// <param name="arguments">附加参数</param>
    /// <returns>是否启动成功</returns>
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    public static bool StartProcessWithShellProcessToken(string fileName, string? arguments)
    {
        var current = new WindowsPrincipal(WindowsIdentity.GetCurrent());
        var isRunningAsAdmin = current.IsInRole(WindowsBuiltInRole.Administrator);

        // A caller that is not elevated already holds a normal token, so a plain start is enough
        // and counts as success once Process.Start returns.
        if (!isRunningAsAdmin)
        {
            Process.Start(new ProcessStartInfo(fileName, arguments ?? string.Empty)
            {
                WorkingDirectory = Path.GetDirectoryName(fileName),
            });
            return true;
        }

        // The desktop shell's window leads to the shell process whose token is borrowed; it is
        // zero when no shell is running.
        var shellWindow = User32.GetShellWindow();
        if (shellWindow == IntPtr.Zero)
        {
            Log.Error("[ShellExecutor] StartProcessWithShellProcessToken GetShellWindow Failed", null);
            return false;
        }

        _ = User32.GetWindowThreadProcessId(shellWindow, out var pid);
        if (pid == 0)
        {
            Log.Error("[ShellExecutor] StartProcessWithShellProcessToken GetWindowThreadProcessId Failed", null);
            return false;
        }

        // Every handle starts as NULL so the finally block closes only those that were actually
        // opened.
        var hShellProcess = (HANDLE)Constants.NULL;
        var hShellProcessToken = (HANDLE)Constants.NULL;
        var hPrimaryToken = (HANDLE)Constants.NULL;

        try
        {
            // Query rights on the shell process are enough to open its token in the next step.
            hShellProcess = Kernel32.OpenProcess(ProcessAccessRights.PROCESS_QUERY_INFORMATION, false, pid);
            if (hShellProcess == Constants.NULL)
            {
                Log.Error($"[ShellExecutor] StartProcessWithShellProcessToken OpenProcess Failed {Kernel32.GetLastError()}", null);
                return false;
            }

            if (!Advapi32.OpenProcessToken(hShellProcess, ACCESS_MASK.MAXIMUM_ALLOWED, out hShellProcessToken))
            {
                Log.Error($"[ShellExecutor] StartProcessWithShellProcessToken OpenProcessToken Failed {Kernel32.GetLastError()}", null);
                return false;
            }

            // CreateProcessWithTokenW needs a primary token, so the shell's token is duplicated as
            // TokenPrimary rather than used directly.
            if (!Advapi32.DuplicateTokenEx(hShellProcessToken, ACCESS_MASK.MAXIMUM_ALLOWED, ref UnsafePInvokeExtensions.NullRef<SECURITY_ATTRIBUTES>(), SECURITY_IMPERSONATION_LEVEL.SecurityImpersonation, TOKEN_TYPE.TokenPrimary, out hPrimaryToken))
            {
                Log.Error($"[ShellExecutor] StartProcessWithShellProcessToken DuplicateTokenEx Failed {Kernel32.GetLastError()}", null);
                return false;
            }

            // cb must hold the structure size for the API to accept it.
            var si = new STARTUPINFO
            {
                cb = (uint)UnsafePInvokeExtensions.SizeOf<STARTUPINFO>()
            };

            // The path is quoted so folders with spaces stay one argument, e.g. "C:\A B\x.exe"
            // with "-y" becomes "\"C:\A B\x.exe\" -y"; a null arguments value leaves only a
            // trailing space. The user's profile is loaded and the working directory is the
            // program's folder.
            if (!Advapi32.CreateProcessWithTokenW(hPrimaryToken, LogonFlags.LOGON_WITH_PROFILE, Constants.NULL, $"\"{fileName}\" {arguments}", 0, Constants.NULL, Path.GetDirectoryName(fileName), ref si, out var pi))
            {
                Log.Error($"[ShellExecutor] StartProcessWithShellProcessToken CreateProcessWithTokenW Failed {Kernel32.GetLastError()}", null);
                return false;
            }

            // The new process and thread handles are closed at once; the child keeps running but
            // is no longer tracked.
            _ = Kernel32.CloseHandle(pi.hProcess);
            _ = Kernel32.CloseHandle(pi.hThread);

            return true;
        }
        finally
        {
            // Runs on every exit path, including each early return false above.
            if (hShellProcess != Constants.NULL)
            {
                _ = Kernel32.CloseHandle(hShellProcess);
            }
            if (hShellProcessToken != Constants.NULL)
            {
                _ = Kernel32.CloseHandle(hShellProcessToken);
            }
            if (hPrimaryToken != Constants.NULL)
            {
                _ = Kernel32.CloseHandle(hPrimaryToken);
            }
        }
    }
}

/// <summary>
/// Stream helpers for reading a native pointer value and for Base64-encoding a stream's content.
/// </summary>
internal static class StreamExtensions
{
    public static IntPtr ReadIntPtr(this Stream stream)
    {
        // The buffer is pointer-sized: 8 bytes in a 64-bit process, 4 in a 32-bit one; ReadExactly
        // throws if the stream ends before it is filled.
        Span<byte> bytes = stackalloc byte[Marshal.SizeOf<nint>()];
        stream.ReadExactly(bytes);
        // The bytes are read in the machine's native byte order.
        return MemoryMarshal.Read<IntPtr>(bytes);
    }

    public static string ToBase64Utf8(this Stream stream)
    {
        // Base64 needs 4 output bytes per 3 input bytes, rounded up, e.g. a 10-byte stream needs
        // 16.
        var maxEncodedToUtf8Length = Base64.GetMaxEncodedToUtf8Length((int)stream.Length);

        // Rented arrays may be longer than requested, so the later slices cut them to
        // stream.Length and encodedLength.
        var bytes = ArrayPool<byte>.Shared.Rent((int)stream.Length);
        var bytes64 = ArrayPool<byte>.Shared.Rent(maxEncodedToUtf8Length);
        try
        {
            stream.Read(bytes, 0, (int)stream.Length);
            
            // isFinalBlock is true so the last partial group is padded with '='.
            Base64.EncodeToUtf8(bytes.AsSpan(..(int)stream.Length), bytes64, out _, out int encodedLength, true);
            
            return Encoding.UTF8.GetString(bytes64[..encodedLength]);
        }
        finally
        {
            // Both arrays go back to the shared pool even when reading or encoding throws.
            ArrayPool<byte>.Shared.Return(bytes);
            ArrayPool<byte>.Shared.Return(bytes64);
        }
    }
}
