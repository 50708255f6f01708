/*
 * Starts one of two builds of a program with the caller's arguments and reports why a start could
 * not happen. A feature switch picks which registry key, EasiNoteRegPath or EasiNote5CRegPath,
 * supplies the installed version and executable path. TryStartEasiNoteWithArgs checks that version
 * against a minimum, starts the process through ShellExecutor and returns a StartEasiNoteResult.
 * HandlerStartEasiNoteResult turns a failed result into an orange localized toast. Its text set
 * belongs to the same build the start used.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using Avalonia.Platform;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using dotnetCampus.Localizations;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Localizations;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.Utils.IO;
using Microsoft.Win32;

namespace JalviRa.Apis.Services.Helper;

public static class EasiNoteHelper
{
    private const string EasiNoteRegPath = @"SOFTWARE\Velsatec\EasiNote5";
    private const string EasiNote5CRegPath = @"SOFTWARE\Velsatec\EasiNote5C";
    
    public const string MultiScreenLeftArgument = "ThreeScreenLeft";
    public const string MultiScreenCenterArgument = "ThreeScreenCenter";
    public const string MultiScreenRightArgument = "ThreeScreenRight";
    /// <summary>
    /// After StartEasiNoteWithCloudOnlyArgs adds its prefix, the full argument string is "-m
    /// CloudOnly EnsureEmptyDisplayShell -s".
    /// </summary>
    public const string SilentStartArgument = "EnsureEmptyDisplayShell -s";

    public static StartEasiNoteResult StartEasiNoteWithCloudOnlyArgs(string args)
    {
        return TryStartEasiNoteWithArgs($"-m CloudOnly {args}");
    }

    public static StartEasiNoteResult TryStartEasiNoteWithArgs(string args)
    {
        // On any other platform nothing is looked up, and the result is NotFound.
        if (OperatingSystem.IsWindows())
        {
            if (ClientEdition.Current.FeatureSwitches.UseEasiNote5C)
            {
                if (TryGetEasiNote5CVersion(out var versionString))
                {
                    // System.Version compares part by part, so "1.0.1.7583" is VersionLow while
                    // "1.0.2" passes because its third part is larger. A version string that
                    // Version cannot parse throws out of this method.
                    if (new Version(versionString) < new Version("1.0.1.7584"))
                    {
                        return StartEasiNoteResult.VersionLow;
                    }
                }
                else
                {
                    return StartEasiNoteResult.NotFound;
                }
                TryStartEasiNote5CWithArgs(args);
            }
            else
            {
                if (TryGetEasiNote5Version(out var versionString))
                {
                    // The same rule applies with a 5.2.4.7587 floor: "5.2.4.7586" is VersionLow
                    // and "5.3" passes.
                    if (new Version(versionString) < new Version("5.2.4.7587"))
                    {
                        return StartEasiNoteResult.VersionLow;
                    }
                }
                else
                {
                    return StartEasiNoteResult.NotFound;
                }
                TryStartEasiNote5WithArgs(args);
            }

            // Success only means the version check passed. The start helper does nothing when
            // ActualExePath is missing, and that case is not reported.
            return StartEasiNoteResult.Success;
        }

        return StartEasiNoteResult.NotFound;
    }
    
    /// <summary>
    /// Success shows nothing. Any other result shows a toast, and monitor, which may be null, is
    /// passed straight to ShowToastWindow.
    /// </summary>
    public static void HandlerStartEasiNoteResult(StartEasiNoteResult result, Screen? monitor = null)
    {
        if (result != StartEasiNoteResult.Success)
        {
            var tip = GetStartEasiNoteTip(result);
            Container.Current.EnsureGet<IWindowManager>()
                .ShowToastWindow(tip, TipColor.Orange,monitor);
        }
    }

    /// <summary>
    /// This reads the same feature switch as TryStartEasiNoteWithArgs, so the message names the
    /// build that was checked. Success has no text and throws, so only failures may be passed in.
    /// </summary>
    private static string GetStartEasiNoteTip(StartEasiNoteResult result)
    {
        if (ClientEdition.Current.FeatureSwitches.UseEasiNote5C)
        {
            LocalizedString localizedString = result switch
            {
                StartEasiNoteResult.NotFound => Lang.Current.EasiNote5C.NotFound,
                StartEasiNoteResult.VersionLow => Lang.Current.EasiNote5C.VersionLow,
                _ => throw new InvalidOperationException($"请定义 {result} 对应的错误提示！")
            };
            return localizedString;
        }
        else
        {
            LocalizedString localizedString = result switch
            {
                StartEasiNoteResult.NotFound => Lang.Current.EasiNote5.NotFound,
                StartEasiNoteResult.VersionLow => Lang.Current.EasiNote5.VersionLow,
                _ => throw new InvalidOperationException($"请定义 {result} 对应的错误提示！")
            };
            return localizedString;
        }
    }

    [SupportedOSPlatform("windows")]
    private static void TryStartEasiNote5WithArgs(string args)
    {
        if (TryGetEasiNote5ExePath(out var actualExePath))
        {
            ShellExecutor.StartProcessWithShellProcessToken(actualExePath, args);
        }
    }

    [SupportedOSPlatform("windows")]
    private static void TryStartEasiNote5CWithArgs(string args)
    {
        if (TryGetEasiNote5CExePath(out var actualExePath))
        {
            ShellExecutor.StartProcessWithShellProcessToken(actualExePath, args);
        }
    }

    /// <summary>
    /// All four registry readers treat an absent or empty value as not installed. NotFound
    /// therefore comes from a missing version value, not from the path.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static bool TryGetEasiNote5ExePath([NotNullWhen(true)] out string? actualExePath)
    {
        actualExePath = RegistryScripts.Read32(RegistryHive.LocalMachine, EasiNoteRegPath,
            "ActualExePath");
        return !string.IsNullOrEmpty(actualExePath);
    }

    [SupportedOSPlatform("windows")]
    private static bool TryGetEasiNote5Version([NotNullWhen(true)] out string? version)
    {
        version = RegistryScripts.Read32(RegistryHive.LocalMachine, EasiNoteRegPath, "version");
        return !string.IsNullOrEmpty(version);
    }

    [SupportedOSPlatform("windows")]
    private static bool TryGetEasiNote5CExePath([NotNullWhen(true)] out string? actualExePath)
    {
        actualExePath = RegistryScripts.Read32(RegistryHive.LocalMachine, EasiNote5CRegPath,
            "ActualExePath");
        return !string.IsNullOrEmpty(actualExePath);
    }

    [SupportedOSPlatform("windows")]
    private static bool TryGetEasiNote5CVersion([NotNullWhen(true)] out string? version)
    {
        version = RegistryScripts.Read32(RegistryHive.LocalMachine, EasiNote5CRegPath, "version");
        return !string.IsNullOrEmpty(version);
    }
}
