/*
 * Looks up the command line of a running process by its Id, with one branch per operating system.
 * On Linux it runs cat on /proc/<pid>/cmdline through ShellExecutor and logs the output, and any
 * platform other than Linux or Windows gets PlatformNotSupportedException.
 */
using System.Diagnostics;
using System.Runtime.Versioning;
using DotNetCampus.Logging;

namespace JalviRa.Utils.IO;

public static class CommandLine
{
    public static string? GetProcessCommandLine(Process process)
    {
        if (OperatingSystem.IsLinux())
        {
            return GetProcessCommandLineOnLinux(process);
        }
        
        if (OperatingSystem.IsWindows())
        {
            return GetProcessCommandLineOnWindows(process);
        }

        throw new PlatformNotSupportedException();
    }

    [SupportedOSPlatform("linux")]
    private static string GetProcessCommandLineOnLinux(Process process)
    {
        var processId = process.Id;
        // procfs exposes each process's argument list under its PID, so this branch is Linux only.
        var data = ShellExecutor.RunLinuxBash($"cat /proc/{processId}/cmdline");
        Log.Debug($"[CommandLine] Get command line of process {processId}: {data}");
        return data;
    }
    
    private static string GetProcessCommandLineOnWindows(Process process)
    {
        return null;
    }
}
