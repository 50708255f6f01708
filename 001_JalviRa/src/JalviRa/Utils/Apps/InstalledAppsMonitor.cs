/*
 * Raises one process-wide event when the set of installed apps may have changed. On Linux it
 * registers a handler for a desktop-file-list notification path. On Windows it starts four
 * registry monitors over the Uninstall keys, covering LocalMachine and CurrentUser in both the
 * 32-bit and 64-bit views. The constructor picks the platform, so creating Instance on any other
 * OS throws PlatformNotSupportedException. On Windows the callback is kept in a field, and each
 * monitor's RegChanged is routed to it.
 */
using System.Runtime.Versioning;
using DotNetCampus.Logging;
using static JalviRa.Apis.Esb;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using Microsoft.Win32;

namespace JalviRa.Utils.Apps;

public class InstalledAppsMonitor
{
    private Action? _onInstalledAppsChanged;

    private const string UninstallRegistryPath32 = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
    private const string UninstallRegistryPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
    /// <summary>
    /// Each tuple holds a success flag and the monitor. A handler is attached only when the flag is
    /// true.
    /// </summary>
    private (bool, RegistryMonitor) _registryMonitorMachine32;
    private (bool, RegistryMonitor) _registryMonitorMachine64;
    private (bool, RegistryMonitor) _registryMonitorUser32;
    private (bool, RegistryMonitor) _registryMonitorUser64;

    public static InstalledAppsMonitor Instance { get; } = new InstalledAppsMonitor();
    public event EventHandler? InstalledAppsChanged;

    private InstalledAppsMonitor()
    {
        StartMonitor(OnInstalledAppChanged);
    }

    private void OnInstalledAppChanged()
    {
        InstalledAppsChanged?.Invoke(this, EventArgs.Empty);
    }

    private void StartMonitor(Action onInstalledAppChanged)
    {
        if (OperatingSystem.IsLinux())
        {
            StartMonitorOnLinux(onInstalledAppChanged);
            return;
        }

        if (OperatingSystem.IsWindows())
        {
            StartMonitorOnWindows(onInstalledAppChanged);
            return;
        }

        throw new PlatformNotSupportedException();
    }

    [SupportedOSPlatform("linux")]
    private void StartMonitorOnLinux(Action onInstalledAppChanged)
    {
        Apis.Esb.UdiClient.AddHandler("/v1/iris/app/onDesktopFileListChanged", s =>
        {
            onInstalledAppChanged();
        });
    }

    [SupportedOSPlatform("windows")]
    private void StartMonitorOnWindows(Action onInstalledAppChanged)
    {
        // The callback is stored before the monitors start, so the first change event already
        // finds it. The start task is not awaited, so the constructor returns before any monitor
        // exists.
        _onInstalledAppsChanged = onInstalledAppChanged;
        _ = StartMonitor();
    }

    private void RegistryMonitorOnRegChanged(object? sender, EventArgs e)
    {
        _onInstalledAppsChanged?.Invoke();
    }

    [SupportedOSPlatform("windows")]
    private async Task StartMonitor()
    {
        // Monitors are started one after another. A false flag for one hive or view skips only
        // that handler and leaves the others running.
        _registryMonitorMachine32 = await RegistryMonitor.StartMonitorRegistry(UninstallRegistryPath32, RegistryHive.LocalMachine, RegistryView.Registry32, true);
        if (_registryMonitorMachine32.Item1)
        {
            _registryMonitorMachine32.Item2.RegChanged += RegistryMonitorOnRegChanged;
        }
        _registryMonitorMachine64 = await RegistryMonitor.StartMonitorRegistry(UninstallRegistryPath, RegistryHive.LocalMachine, RegistryView.Registry64, true);
        if (_registryMonitorMachine64.Item1)
        {
            _registryMonitorMachine64.Item2.RegChanged += RegistryMonitorOnRegChanged;
        }

        _registryMonitorUser32 = await RegistryMonitor.StartMonitorRegistry(UninstallRegistryPath32, RegistryHive.CurrentUser, RegistryView.Registry32, true);
        if (_registryMonitorUser32.Item1)
        {
            _registryMonitorUser32.Item2.RegChanged += RegistryMonitorOnRegChanged;
        }

        _registryMonitorUser64 = await RegistryMonitor.StartMonitorRegistry(UninstallRegistryPath, RegistryHive.CurrentUser, RegistryView.Registry64, true);
        if (_registryMonitorUser64.Item1)
        {
            _registryMonitorUser64.Item2.RegChanged += RegistryMonitorOnRegChanged;
        }
    }
}
