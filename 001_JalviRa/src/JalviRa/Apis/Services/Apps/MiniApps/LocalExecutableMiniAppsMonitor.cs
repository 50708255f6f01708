/*
 * Notifies a caller whenever the set of installed mini apps may have changed. On Linux, a
 * DirectoryWatcher on /etc/JalviRa/MiniApps invokes the callback directly. On Windows, the
 * callback is stored and registry monitors are started on the QuickTool key for LocalMachine and
 * CurrentUser, each in both 32-bit and 64-bit views, and every RegChanged event is routed to that
 * callback. Start returns before the Windows monitors have finished starting.
 */
using System;
using System.Runtime.Versioning;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using JalviRa.Utils.IO;
using Microsoft.Win32;

namespace JalviRa.Apis.Services.Apps.MiniApps;

public class LocalExecutableMiniAppsMonitor
{
    /// <summary>
    /// Set by StartMonitorOnWindows before any monitor is started, so RegistryMonitorOnRegChanged
    /// has a callback to invoke.
    /// </summary>
    private Action _onMiniAppChanged = null!;

    private const string UninstallRegistryPath32 = @"SOFTWARE\WOW6432Node\ResidentSideBar\QuickTool";
    private const string UninstallRegistryPath = @"SOFTWARE\ResidentSideBar\QuickTool";
    /// <summary>
    /// Item1 tells whether the monitor started, and only then is its RegChanged event subscribed.
    /// </summary>
    private (bool, RegistryMonitor) _registryMonitorMachine32;
    private (bool, RegistryMonitor) _registryMonitorMachine64;
    private (bool, RegistryMonitor) _registryMonitorUser32;
    private (bool, RegistryMonitor) _registryMonitorUser64;

    public void Start(Action onMiniAppChanged)
    {
        if (OperatingSystem.IsLinux())
        {
            StartMonitorOnLinux(onMiniAppChanged);
            return;
        }

        if (OperatingSystem.IsWindows())
        {
            StartMonitorOnWindows(onMiniAppChanged);
            return;
        }

        throw new PlatformNotSupportedException();
    }

    [SupportedOSPlatform("linux")]
    private void StartMonitorOnLinux(Action onMiniAppChanged)
    {
        // Every file in the directory is watched, which matches the Linux finder reading every
        // file there.
        DirectoryWatcher directoryWatcher = new("/etc/JalviRa/MiniApps", "*.*", onMiniAppChanged);
        directoryWatcher.Start();
    }

    [SupportedOSPlatform("windows")]
    private void StartMonitorOnWindows(Action onMiniAppChanged)
    {
        _onMiniAppChanged = onMiniAppChanged;
        // StartMonitor is not awaited, so Start returns at once and the monitors attach in the
        // background, one after another.
        _ = StartMonitor();
    }

    private void RegistryMonitorOnRegChanged(object? sender, EventArgs e)
    {
        _onMiniAppChanged();
    }

    [SupportedOSPlatform("windows")]
    private async Task StartMonitor()
    {
        // The 32-bit view is paired with the WOW6432Node path, and the 64-bit view with the plain
        // path.
        _registryMonitorMachine32 =
            await RegistryMonitor.StartMonitorRegistry(UninstallRegistryPath32, RegistryHive.LocalMachine,
                RegistryView.Registry32, true);
        if (_registryMonitorMachine32.Item1)
            _registryMonitorMachine32.Item2.RegChanged += RegistryMonitorOnRegChanged;

        _registryMonitorMachine64 =
            await RegistryMonitor.StartMonitorRegistry(UninstallRegistryPath, RegistryHive.LocalMachine,
                RegistryView.Registry64, true);
        if (_registryMonitorMachine64.Item1)
            _registryMonitorMachine64.Item2.RegChanged += RegistryMonitorOnRegChanged;


        _registryMonitorUser32 =
            await RegistryMonitor.StartMonitorRegistry(UninstallRegistryPath32, RegistryHive.CurrentUser,
                RegistryView.Registry32, true);
        if (_registryMonitorUser32.Item1)
            _registryMonitorUser32.Item2.RegChanged += RegistryMonitorOnRegChanged;

        _registryMonitorUser64 =
            await RegistryMonitor.StartMonitorRegistry(UninstallRegistryPath, RegistryHive.CurrentUser,
                RegistryView.Registry64, true);
        if (_registryMonitorUser64.Item1)
            _registryMonitorUser64.Item2.RegChanged += RegistryMonitorOnRegChanged;
    }
}
