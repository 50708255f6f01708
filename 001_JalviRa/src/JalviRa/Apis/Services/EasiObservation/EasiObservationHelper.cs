/*
 * Finds, starts and keeps alive an external service executable, and registers this app with a
 * hardware record button. The Windows or Linux branch is chosen at run time, and any other
 * platform gets PlatformNotSupportedException. On Windows the install path and version come from
 * registry values under HKLM. On Linux they come from a desktop entry file and a JSON info file at
 * fixed paths. StartEasiObservationServer either adopts a running process found by name or
 * launches a hidden one, then hooks Exited so that every exit starts the server again with the
 * same recording callback. The process and callback live in static fields shared by all callers.
 */
using System;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Versioning;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Sytazo.Mcu;
using DotNetCampus.Logging;
using JalviRa.Utils;
using JalviRa.Utils.IO;
using Microsoft.Win32;

namespace JalviRa.Apis.Services.EasiObservation;

public static class EasiObservationHelper
{
    private static bool _needShowEasiObservation;
    /// <summary>
    /// Kept so that the restart in ProcessOnExited can pass the same callback again; every call to
    /// StartEasiObservationServer replaces it, including with null.
    /// </summary>
    private static Func<bool>? _isRecordingFunc;
    /// <summary>
    /// The current server process handle, whether adopted or launched; a later start may dispose it
    /// and replace it.
    /// </summary>
    private static Process? _easiObservationProcess;

    // 获取EO安装目录使用
    private const string EasiObservationId = @"com.brightlane.easiobservation";

    // Linux信息文件
    private const string EasiObservationInfoFile = @$"/opt/apps/{EasiObservationId}/info";

    // Linux的desktop文件，获取安装路径
    private const string EasiObservationDesktopFile =
        @$"/opt/apps/{EasiObservationId}/entries/applications/{EasiObservationId}.desktop";

    // Linux启动路径
    private const string Exec = "Exec";

    // Windows注册表路径
    private const string EasiObservationRegPath = @"SOFTWARE\Brightlane\EasiObservation";

    // EasiObservation Windows与Linux统一名称
    private const string EasiObservation = "EasiObservation";

    /// <summary>
    /// Windows注册表路径
    /// </summary>
    private const string PhysicalButtonRegistryPath = @"SOFTWARE\Brightlane\BrightlaneIFPDPhysicalButtons";

    /// <summary>
    /// 记录SideBar注册窗口App的Code
    /// </summary>
    private const string AppCode = "ResidentSideBar_EasiObservation";

    /// <summary>
    /// 判断EasiOBservation是否安装
    /// </summary>
    /// <returns></returns>
    public static bool IsEasiObservationInstalled()
    {
        if (OperatingSystem.IsWindows())
        {
            return IsEasiObservationInstalledOnWindows();
        }

        if (OperatingSystem.IsLinux())
        {
            return IsEasiObservationInstalledOnLinux();
        }

        throw new PlatformNotSupportedException();
    }

    public static bool NeedShowEasiObservation
    {
        get => _needShowEasiObservation;
        set => _needShowEasiObservation = value;
    }

    /// <summary>
    /// Returns true when a live server is already known or a new one was launched. Returns false
    /// when no executable path is found or when any step throws, and the exception is logged.
    /// </summary>
    public static bool StartEasiObservationServer(Func<bool>? isRecordingFunc)
    {
        _isRecordingFunc = isRecordingFunc;
        try
        {
            // The lookup by name only runs while the field is still null; after the first adoption
            // or launch, the stale handle stays in the field and the HasExited check below
            // decides.
            if (_easiObservationProcess == null)
            {
                // 如果已经启动过EasiObservationServer，则直接沿用
                if (Process.GetProcessesByName(EasiObservation).FirstOrDefault() is { } process)
                {
                    _easiObservationProcess = process;
                    RegisterProcessExitEvent(_easiObservationProcess);
                }
            }

            // HasExited can throw, for example on a process found by name that this app may not
            // query. Such a failure is treated as "not running", and a new instance is started.
            try
            {
                if (_easiObservationProcess != null && !_easiObservationProcess.HasExited)
                {
                    Log.Info($"[{nameof(EasiObservation)}] EasiObservationServer already exist!");
                    return true;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            // The handler is detached before disposing, so the old handle can no longer call back
            // into the restart path.
            if (_easiObservationProcess != null)
            {
                _easiObservationProcess.Exited -= ProcessOnExited;
                _easiObservationProcess.Dispose();
            }

            if (TryGetEasiObservationExePath(out string actualExePath))
            {
                // Only CCM7 and PCM7 models get the extra computing-module flag. For example, on
                // another model with a callback returning true, the arguments become
                // "--service-mode --device-type=<DeviceModelName> --host-recording=True". A null
                // callback gives False, and the recording state is sampled only once, at launch.
                string startArg = HardwareRecognizer.Gen7ProductModel is Generation7ProductModel.CCM7 or Generation7ProductModel.PCM7
                    ? "--service-mode --computing-module"
                    : "--service-mode";
                startArg += $" --device-type={HardwareRecognizer.DeviceModelName} --host-recording={_isRecordingFunc?.Invoke() ?? false}";
                // 开启EO，后台启动
                _easiObservationProcess = new Process
                {
                    StartInfo =
                    {
                        FileName = actualExePath,
                        Arguments = startArg,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WorkingDirectory = Path.GetDirectoryName(actualExePath)
                    }
                };

                // The handler and EnableRaisingEvents are set before Start, so even an immediate
                // exit still raises Exited.
                RegisterProcessExitEvent(_easiObservationProcess);
                _easiObservationProcess.Start();
                Log.Info($"[{nameof(EasiObservation)}] Start EasiObservationServer Successfully!");
                return true;
            }
        }
        catch (Exception e)
        {
            Log.Error($"StartEasiObservationServer Failed", e);
        }

        return false;
    }

    /// <summary>
    /// On Linux a failed lookup leaves the path as an empty string; on Windows the path is whatever
    /// the registry read returned.
    /// </summary>
    public static bool TryGetEasiObservationExePath(out string actualExePath)
    {
        if (OperatingSystem.IsWindows())
        {
            return TryGetEasiObservationExePathOnWindows(out actualExePath);
        }

        if (OperatingSystem.IsLinux())
        {
            return TryGetEasiObservationExePathOnLinux(out actualExePath);
        }

        throw new PlatformNotSupportedException();
    }

    /// <summary>
    /// Windows succeeds only when the registry "version" value is non-empty. Linux succeeds
    /// whenever the info file deserializes.
    /// </summary>
    public static bool TryGetEasiObservationVersion([NotNullWhen(true)] out string? version)
    {
        if (OperatingSystem.IsWindows())
        {
            return TryGetEasiObservationVersionOnWindows(out version);
        }

        if (OperatingSystem.IsLinux())
        {
            return TryGetEasiObservationVersionOnLinux(out version);
        }

        throw new PlatformNotSupportedException();
    }

    /// <summary>
    /// Windows writes values under HKCU, while Linux sets gsettings keys through bash.
    /// UnregisterPhysicalButtonInfo undoes the same entries.
    /// </summary>
    public static void RegisterPhysicalButtonInfo()
    {
        if (OperatingSystem.IsWindows())
        {
            RegisterPhysicalButtonInfoOnWindows();
            return;
        }

        if (OperatingSystem.IsLinux())
        {
            RegisterPhysicalButtonInfoOnLinux();
            return;
        }

        throw new PlatformNotSupportedException();
    }

    public static void UnregisterPhysicalButtonInfo()
    {
        if (OperatingSystem.IsWindows())
        {
            UnregisterPhysicalButtonInfoOnWindows();
            return;
        }

        if (OperatingSystem.IsLinux())
        {
            UnregisterPhysicalButtonInfoOnLinux();
            return;
        }

        throw new PlatformNotSupportedException();
    }

    /// <summary>
    /// Removing the handler before adding it leaves exactly one handler even when the same Process
    /// is registered twice. Exited only fires with EnableRaisingEvents set.
    /// </summary>
    private static void RegisterProcessExitEvent(Process process)
    {
        process.EnableRaisingEvents = true;
        process.Exited -= ProcessOnExited;
        process.Exited += ProcessOnExited;
    }

    /// <summary>
    /// This is what forms the keep-alive loop. The loop stops only when a restart finds no
    /// executable path, because then no new process gets a handler. Without a SynchronizingObject,
    /// Process raises Exited on a thread-pool thread.
    /// </summary>
    private static void ProcessOnExited(object? sender, EventArgs e)
    {
        StartEasiObservationServer(_isRecordingFunc);
    }

    [SupportedOSPlatform("linux")]
    private static bool IsEasiObservationInstalledOnLinux()
    {
        // Both the info file and the desktop file must exist before the app counts as installed.
        return File.Exists(EasiObservationInfoFile) && File.Exists(EasiObservationDesktopFile);
    }

    [SupportedOSPlatform("linux")]
    private static bool TryGetEasiObservationExePathOnLinux(out string actualExePath)
    {
        actualExePath = string.Empty;

        if (File.Exists(EasiObservationDesktopFile))
        { 
            ImmutableDictionary<string, string> desktopInfos = ParseSpecificInfosForLinux(EasiObservationDesktopFile);
            // Succeeds only when Exec is non-empty and names an existing file.
            if (!string.IsNullOrEmpty(desktopInfos[Exec]) && File.Exists(desktopInfos[Exec]))
            {
                actualExePath = desktopInfos[Exec];
                Log.Debug($"[{nameof(EasiObservation)}] Found EasiObservation executable path: {actualExePath}");
                return true;
            }
        }
        
        return false;
    }

    [SupportedOSPlatform("linux")]
    private static bool TryGetEasiObservationVersionOnLinux(out string? version)
    {
        if (TryGetEasiObservationInfo(out var info))
        {
            // The result can still be true when the JSON has no "version" field, because Version
            // is then whatever deserialization left in it.
            version = info?.Version;
            Log.Debug($"[{nameof(EasiObservation)}] Get EasiObservation client version: {version}");
            return true;
        }

        version = null;
        return false;
    }

    [SupportedOSPlatform("linux")]
    private static void RegisterPhysicalButtonInfoOnLinux()
    {
        // Each setting runs in its own bash call on the same schema. Together they write this
        // app's code, executable path, priority 1000, ignore false, and identical start and stop
        // parameters.
        ShellExecutor.RunLinuxBash("gsettings set com.brightlane.ifp.button.record.app1 app-code 'com.brightlane.jalvira'");
        ShellExecutor.RunLinuxBash(
            "gsettings set com.brightlane.ifp.button.record.app1 exec-path '/opt/apps/com.brightlane.jalvira/files/bin/JalviRa'");
        ShellExecutor.RunLinuxBash("gsettings set com.brightlane.ifp.button.record.app1 priority 1000");
        ShellExecutor.RunLinuxBash("gsettings set com.brightlane.ifp.button.record.app1 ignore false");
        ShellExecutor.RunLinuxBash(
            "gsettings set com.brightlane.ifp.button.record.app1 start-param '-ActionType Expand -Position Right'");
        ShellExecutor.RunLinuxBash(
            "gsettings set com.brightlane.ifp.button.record.app1 stop-param '-ActionType Expand -Position Right'");
    }

    [SupportedOSPlatform("linux")]
    private static void UnregisterPhysicalButtonInfoOnLinux()
    {
        // Resets every key written during registration back to its schema default, one call per
        // key.
        ShellExecutor.RunLinuxBash("gsettings reset com.brightlane.ifp.button.record.app1 app-code");
        ShellExecutor.RunLinuxBash("gsettings reset com.brightlane.ifp.button.record.app1 exec-path");
        ShellExecutor.RunLinuxBash("gsettings reset com.brightlane.ifp.button.record.app1 priority");
        ShellExecutor.RunLinuxBash("gsettings reset com.brightlane.ifp.button.record.app1 ignore");
        ShellExecutor.RunLinuxBash("gsettings reset com.brightlane.ifp.button.record.app1 start-param");
        ShellExecutor.RunLinuxBash("gsettings reset com.brightlane.ifp.button.record.app1 stop-param");
    }

    [SupportedOSPlatform("linux")]
    private static ImmutableDictionary<string, string> ParseSpecificInfosForLinux(string desktopFile)
    {
        // Only the Exec key from the "Desktop Entry" section is requested.
        return new ConfParser().ParseSection(new Framework.IO.FilePath(desktopFile), "Desktop Entry", [Exec]);
    }

    /// <summary>
    /// Reads the whole file as UTF-8 and deserializes it through the source-generated context. A
    /// JSON null logs a warning and returns false, and I/O or parse exceptions are logged and also
    /// return false.
    /// </summary>
    private static bool TryGetEasiObservationInfo(out EasiObservationInfo? info)
    {
        if (File.Exists(EasiObservationInfoFile))
        {
            try
            {
                using var fileStream = File.OpenRead(EasiObservationInfoFile);
                using TextReader textReader = new StreamReader(fileStream, Encoding.UTF8);
                var json = textReader.ReadToEnd();
                if (JsonSerializer.Deserialize(json, EasiObservationContext.Default.EasiObservationInfo) is { } result)
                {
                    info = result;
                    return true;
                }

                Log.Warn($"TryGetEasiObservationInfo deserialize failed: {json}");
            }
            catch (Exception e)
            {
                Log.Error($"TryGetEasiObservationInfo failed", e);
            }
        }

        info = null;
        return false;
    }

    [SupportedOSPlatform("windows")]
    private static bool IsEasiObservationInstalledOnWindows()
    {
        // On Windows, "installed" only means the registry holds a non-empty path; this check does
        // not test whether the file exists.
        return TryGetEasiObservationExePath(out string actualExePath);
    }

    [SupportedOSPlatform("windows")]
    private static void RegisterPhysicalButtonInfoOnWindows()
    {
        try
        {
            // CreateSubKey opens the key or creates it, so registration also works the first time,
            // under the current user.
            using var subKey = Registry.CurrentUser.CreateSubKey(PhysicalButtonRegistryPath);
            if (subKey is null)
            {
                Log.Warn(
                    $"TryRegisterPhysicalButtonInfo Failed! {nameof(PhysicalButtonRegistryPath)} subKey Open Failed!");
                return;
            }

            using var appSubKey = subKey.CreateSubKey(AppCode);
            if (appSubKey is null)
            {
                Log.Warn(
                    $"TryRegisterPhysicalButtonInfo Failed! {AppCode} subKey Open Failed!");
                return;
            }

            // The executable is taken to be JalviRa.exe in the folder of the running assembly.
            var localPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var exePath = Path.Combine(localPath!, "JalviRa.exe");
            appSubKey.SetValue("ExePath", exePath);
            appSubKey.SetValue("StartupParameter", "-ActionType Expand -Position Right");
            // Passing an int stores Priority as a DWORD value.
            appSubKey.SetValue("Priority", 1000);
            if (TryGetEasiObservationExePathOnWindows(out string easiObservationExePath))
            {
                // If the install lookup fails, only IconPath is skipped; the other values are
                // already written.
                appSubKey.SetValue("IconPath", easiObservationExePath);
            }
            else
            {
                Log.Warn(
                    $"TryGetEasiObservationExePathOnWindows failed!!!");
            }
        }
        catch (Exception ex)
        {
            Log.Error($"TryRegisterPhysicalButtonInfo Failed! {ex.Message}", ex);
        }
    }

    [SupportedOSPlatform("windows")]
    private static void UnregisterPhysicalButtonInfoOnWindows()
    {
        try
        {
            // CreateSubKey creates the parent key if it is absent. The flag passed to DeleteSubKey
            // makes a repeated unregister a no-op.
            using var subKey = Registry.CurrentUser.CreateSubKey(PhysicalButtonRegistryPath);
            if (subKey is null)
            {
                return;
            }

            subKey.DeleteSubKey(AppCode, throwOnMissingSubKey:false);
        }
        catch (Exception ex)
        {
            Log.Error($"{nameof(UnregisterPhysicalButtonInfo)} Failed! {ex.Message}", ex);
        }
    }

    [SupportedOSPlatform("windows")]
    private static bool TryGetEasiObservationExePathOnWindows(out string actualExePath)
    {
        // Reads ActualExePath under the fixed HKLM path through Read32; a null or empty result
        // counts as not found.
        actualExePath =
            Native.Windows.NativeHelpers.Registry.RegistryScripts.Read32(RegistryHive.LocalMachine,
                EasiObservationRegPath, "ActualExePath");
        return !string.IsNullOrEmpty(actualExePath);
    }

    [SupportedOSPlatform("windows")]
    private static bool TryGetEasiObservationVersionOnWindows(out string? version)
    {
        version =
            Native.Windows.NativeHelpers.Registry.RegistryScripts.Read32(RegistryHive.LocalMachine,
                EasiObservationRegPath, "version");
        return !string.IsNullOrEmpty(version);
    }
}

[JsonSerializable(typeof(EasiObservationInfo))]
internal partial class EasiObservationContext : JsonSerializerContext;

/// <summary>
/// Only the "version" field of the info file is mapped; the serializer skips any other fields by
/// default.
/// </summary>
internal class EasiObservationInfo
{
    [JsonPropertyName("version")]
    public string? Version { get; set; }
}
