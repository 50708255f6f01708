using System.Diagnostics;
using System.Runtime.Versioning;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using Microsoft.Win32;

namespace JalviRa.Utils;

/// <summary>
/// The installed version of another program: on Windows the DisplayVersion of its uninstall entry, on Linux the
/// version of its Debian package. Null when the program is not installed.
/// </summary>
public static class SoftwareVersionHelper
{
    private const string UninstallRegistryPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

    /// <summary>
    /// The version of the network service, whose uninstall entry is named "NetworkService".
    /// </summary>
    [SupportedOSPlatform("windows")]
    public static string? GetNetworkServiceVersionFromRegistry() => GetSoftwareVersionFromRegistry("NetworkService");

    /// <summary>
    /// The DisplayVersion of the uninstall entry <paramref name="key"/>, in the 32-bit view first.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public static string? GetSoftwareVersionFromRegistry(string key) =>
        RegistryScripts.Read32(RegistryHive.LocalMachine, $@"{UninstallRegistryPath}\{key}", "DisplayVersion")
        ?? RegistryScripts.Read(RegistryHive.LocalMachine, $@"{UninstallRegistryPath}\{key}", "DisplayVersion");

    /// <summary>
    /// The version dpkg records for the installed package <paramref name="packageKey"/>, e.g. "1.2.3.4".
    /// </summary>
    public static string? GetAppVersion(string packageKey)
    {
        var startInfo = new ProcessStartInfo("dpkg-query")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        startInfo.ArgumentList.Add("--showformat=${Version}");
        startInfo.ArgumentList.Add("--show");
        startInfo.ArgumentList.Add(packageKey);
        using var process = Process.Start(startInfo)!;
        var version = process.StandardOutput.ReadToEnd().Trim();
        process.WaitForExit();
        return process.ExitCode == 0 && version.Length > 0 ? version : null;
    }
}
