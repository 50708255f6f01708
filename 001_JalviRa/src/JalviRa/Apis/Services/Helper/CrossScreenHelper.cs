/*
 * Starts the multi-screen program on Windows. Its executable path is the ActualExePath value under
 * MultiScreenRegPath in the local-machine registry, and the caller's arguments go unchanged to
 * ShellExecutor.StartProcessWithShellProcessToken.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using JalviRa.Utils.IO;
using Microsoft.Win32;

namespace JalviRa.Apis.Services.Helper;

public class CrossScreenHelper
{
    private const string MultiScreenRegPath = @"SOFTWARE\Velsatec\MultiScreen";

    [SupportedOSPlatform("windows")]
    public static void StartMultiScreenWithArgs(string args)
    {
        if (TryGetMultiScreenExePath(out var actualExePath))
        {
            ShellExecutor.StartProcessWithShellProcessToken(actualExePath, args);
        }
    }

    [SupportedOSPlatform("windows")]
    static bool TryGetMultiScreenExePath([NotNullWhen(true)] out string? actualExePath)
    {
        actualExePath = RegistryScripts.Read32(RegistryHive.LocalMachine, MultiScreenRegPath,
            "ActualExePath");
        // If the value is missing or empty, the caller starts nothing and reports no error.
        return !string.IsNullOrEmpty(actualExePath);
    }
}
