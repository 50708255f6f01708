using System;
using System.Runtime.Versioning;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using JalviRa.Utils.IO;
using Microsoft.Win32;

namespace JalviRa.Apis.Services.SeewoAI;

/// <summary>
/// Reads the installed versions of the PC software the environment test checks: on Windows from the value "version"
/// of HKLM\SOFTWARE\Velsatec\{name} (32-bit view; the network service registers in the 64-bit view), on Linux from the
/// package database.
/// </summary>
internal static class SoftwareVersionHelper
{
    private const string SoftwareRegistryPath = @"SOFTWARE\Velsatec";
    private const string NetworkServiceName = "NetworkService";
    private const string VersionName = "version";

    [SupportedOSPlatform("windows")]
    public static string? GetNetworkServiceVersionFromRegistry() =>
        RegistryScripts.Read(RegistryHive.LocalMachine, $@"{SoftwareRegistryPath}\{NetworkServiceName}", VersionName);

    [SupportedOSPlatform("windows")]
    public static string? GetSoftwareVersionFromRegistry(string key) =>
        RegistryScripts.Read32(RegistryHive.LocalMachine, $@"{SoftwareRegistryPath}\{key}", VersionName);

    /// <summary>
    /// The version of the installed package <paramref name="packageKey"/>; null when it is not installed.
    /// </summary>
    [SupportedOSPlatform("linux")]
    public static string? GetAppVersion(string packageKey)
    {
        var version = ShellExecutor.RunLinuxBash($"dpkg-query -W -f='${{Version}}' {packageKey} 2>/dev/null").Trim();
        return version.Length == 0 ? null : version;
    }

    /// <summary>
    /// Whether <paramref name="version"/> is <paramref name="other"/> or newer.
    /// </summary>
    public static bool IsNewerThanOrEqualTo(this Version version, Version other) => version >= other;
}
