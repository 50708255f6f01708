/*
 * Opens the watched key through Advapi32, using a hive handle and sub-path split from
 * RegistryKey.Name and an access mask widened by the key's view, then loops on
 * RegNotifyChangeKeyValue until a terminate event is set. Start and Stop share the worker thread
 * field and that event under one lock, and the worker clears the field itself when it exits.
 * Dispose calls Stop and then marks the instance, so later calls to Start or Stop throw.
 * StartMonitorRegistry is the convenience path: it opens the key with retries, builds a monitor
 * and starts it.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using DotNetCampus.Logging;

namespace JalviRa.Native.Windows.NativeHelpers.Registry;

/// <summary>
/// Watches one registry key on a background thread and raises RegChanged each time the key changes.
/// Failures on that thread are reported through ErrorOccurred.
/// </summary>
[SupportedOSPlatform("windows")]
public class RegistryMonitor
{
    /// <summary>
    /// Only registryKey.Name and registryKey.View are read and the key is not kept, so the caller may dispose it once
    /// this returns. A name with an unsupported hive throws ArgumentException.
    /// </summary>
    public RegistryMonitor(Microsoft.Win32.RegistryKey registryKey, bool isWatchSubTree = true)
    {
        InitRegistryKey(registryKey.Name);
        _isWatchSubTree = isWatchSubTree;
        // The view bits are the Win32 flags that select the 32-bit or 64-bit registry view;
        // RegistryView.Default adds nothing, so the process's own view applies.
        _samDesired = KEY_READ | registryKey.View switch
        {
            Microsoft.Win32.RegistryView.Registry32 => 0x0200,
            Microsoft.Win32.RegistryView.Registry64 => 0x0100,
            _ => 0
        };
    }

    public void Start()
    {
        if (_disposed)
        {
            throw (new ObjectDisposedException(null, "This instance is already disposed"));
        }

        lock (_threadLock)
        {
            // A second Start while the worker still runs does nothing, even right after Stop,
            // because the worker clears _thread only once it has left its loop.
            if (!IsMonitoring)
            {
                // Reset is needed because an earlier Stop left the event signalled, which would
                // make a new worker exit on its first check.
                _eventTerminate.Reset();

                _thread = new(MonitorThread)
                {
                    IsBackground = true
                };
                _thread.Start();
            }
        }
    }

    public void Stop()
    {
        if (_disposed)
        {
            throw (new ObjectDisposedException(null, "This instance is already disposed"));
        }

        lock (_threadLock)
        {
            if (_thread != null)
            {
                // Stop only signals the event and does not wait for the worker, so a handler
                // already running on the worker may still be in progress when this returns.
                _eventTerminate.Set();
            }
        }
    }

    private const int KEY_READ = 0x20019;

    [Flags]
    public enum RegChangeNotifyFilter
    {
        Key = (1),
        Attribute = (2),
        Value = (4),
        Security = (8)
    }

    [DllImport("Advapi32.dll", SetLastError = true)]
    static extern int RegOpenKeyEx(
        nint hKey,
        string subKey,
        uint options,
        int samDesired,
        out nint phkResult);

    [DllImport("Advapi32.dll", SetLastError = true)]
    static extern int RegNotifyChangeKeyValue(
        nint hKey,
        bool bWatchSubtree,
        RegChangeNotifyFilter dwNotifyFilter,
        nint hEvent,
        bool fAsynchronous);

    [DllImport("Advapi32.dll", SetLastError = true)]
    static extern int RegCloseKey(nint hKey);

    /// <summary>
    /// The unchecked int conversion sign-extends on 64-bit, matching the handle values Windows uses
    /// for the predefined root keys.
    /// </summary>
    private static readonly nint HKEY_CLASSES_ROOT = new(unchecked((int)0x80000000));
    private static readonly nint HKEY_CURRENT_USER = new(unchecked((int)0x80000001));
    private static readonly nint HKEY_LOCAL_MACHINE = new(unchecked((int)0x80000002));
    private static readonly nint HKEY_USERS = new(unchecked((int)0x80000003));
    private static readonly nint HKEY_CURRENT_CONFIG = new(unchecked((int)0x80000005));

    /// <summary>
    /// Every change kind is watched: subkey creation or deletion, attributes, values and the
    /// security descriptor.
    /// </summary>
    private const RegChangeNotifyFilter RegFilter = RegChangeNotifyFilter.Key |
                                                    RegChangeNotifyFilter.Attribute |
                                                    RegChangeNotifyFilter.Value |
                                                    RegChangeNotifyFilter.Security;

    private string _registrySubName = string.Empty;
    private nint _registryHive;
    private bool _isWatchSubTree;
    private int _samDesired = KEY_READ;

    private Thread? _thread;
    private readonly object _threadLock = new object();
    private bool _disposed = false;
    private readonly ManualResetEvent _eventTerminate = new ManualResetEvent(false);

    private bool IsMonitoring => _thread != null;

    public event EventHandler? RegChanged;
    public event ErrorEventHandler? ErrorOccurred;

    private void MonitorThread()
    {
        try
        {
            ThreadLoop();
        }
        catch (Exception e)
        {
            // Exceptions are routed to ErrorOccurred because an unhandled exception on a plain
            // thread would end the process.
            OnError(e);
        }

        // Clearing the field lets a later Start create a new worker, whether the loop ended
        // through Stop or through an error.
        _thread = null;
    }

    private void ThreadLoop()
    {
        //Open the registry with the necessary rights
        int res;

        res = RegOpenKeyEx(_registryHive, _registrySubName, 0, _samDesired, out var key);

        if (res != 0)
        {
            throw new Win32Exception(res);
        }

        try
        {
            var eventNotify = new AutoResetEvent(false);
            var waitHandles = new WaitHandle[] { eventNotify, _eventTerminate };
            // A zero timeout only polls the terminate event, so once Stop has been called the loop
            // ends before registering again.
            while (!_eventTerminate.WaitOne(0, true))
            {
                // An asynchronous registration signals eventNotify once and then lapses, so it is
                // renewed on every pass; a failed registration ends the worker through
                // ErrorOccurred.
                res = RegNotifyChangeKeyValue(key, _isWatchSubTree, RegFilter, eventNotify.Handle, true);

                if (res != 0)
                {
                    throw new Win32Exception(res);
                }

                //0 = eventNotify, 1 = eventTerminate, else error
                if (WaitHandle.WaitAny(waitHandles) == 0)
                {
                    // Handlers run on the worker thread; an exception they throw leaves the loop,
                    // goes to ErrorOccurred and ends monitoring.
                    OnRegChanged();
                }
            }
        }
        finally
        {
            if (key != IntPtr.Zero)
            {
                RegCloseKey(key);
            }
        }
    }

    private void InitRegistryKey(string name)
    {
        string[] nameParts = name.Split('\\');

        switch (nameParts[0])
        {
            case "HKEY_CLASSES_ROOT":
            case "HKCR":
                _registryHive = RegistryMonitor.HKEY_CLASSES_ROOT;
                break;
            case "HKEY_CURRENT_USER":
            case "HKCU":
                _registryHive = RegistryMonitor.HKEY_CURRENT_USER;
                break;
            case "HKLM":
            case "HKEY_LOCAL_MACHINE":
                _registryHive = RegistryMonitor.HKEY_LOCAL_MACHINE;
                break;
            case "HKEY_USERS":
                _registryHive = RegistryMonitor.HKEY_USERS;
                break;
            case "HKEY_CURRENT_CONFIG":
                _registryHive = RegistryMonitor.HKEY_CURRENT_CONFIG;
                break;
            default:
                _registryHive = IntPtr.Zero;
                throw new ArgumentException("The registry hive '" + nameParts[0] + "' is not supported", nameof(name));
        }

        // For example, "HKEY_LOCAL_MACHINE\Software\Foo" gives the HKEY_LOCAL_MACHINE hive and the
        // sub-path "Software\Foo"; a bare hive name gives an empty sub-path, which opens the hive
        // root itself.
        _registrySubName = string.Join("\\", nameParts, 1, nameParts.Length - 1);
    }

    /// <summary>
    /// Returns true with a started monitor on success, and false with null when the key could not
    /// be opened in time or any step threw, in which case the error is logged.
    /// </summary>
    public static async Task<(bool, RegistryMonitor?)> StartMonitorRegistry(
        string registryPath,
        Microsoft.Win32.RegistryHive registryHive =
            Microsoft.Win32.RegistryHive.LocalMachine,
        Microsoft.Win32.RegistryView registryView =
            Microsoft.Win32.RegistryView.Registry32,
        bool isWatchSubTree = true)
    {
        Microsoft.Win32.RegistryKey? subKey = null;
        try
        {
            // Up to ten attempts with one-second pauses, so a missing key is given roughly ten
            // seconds to appear.
            for (int i = 0; i < 10; i++)
            {
                // Any hive other than CurrentUser is treated as LocalMachine.
                subKey = (registryHive == Microsoft.Win32.RegistryHive.CurrentUser
                    ? Microsoft.Win32.RegistryKey.OpenBaseKey(
                        Microsoft.Win32.RegistryHive.CurrentUser, registryView)
                    : Microsoft.Win32.RegistryKey.OpenBaseKey(
                        Microsoft.Win32.RegistryHive.LocalMachine, registryView)).OpenSubKey(registryPath);
                if (subKey != null)
                {
                    break;
                }

                if (registryHive == Microsoft.Win32.RegistryHive.CurrentUser)
                {
                    // For the current user a missing key is created so that a later attempt can
                    // open it; keys under LocalMachine are only waited for.
                    subKey = (registryHive == Microsoft.Win32.RegistryHive.CurrentUser
                        ? Microsoft.Win32.RegistryKey.OpenBaseKey(
                            Microsoft.Win32.RegistryHive.CurrentUser, registryView)
                        : Microsoft.Win32.RegistryKey.OpenBaseKey(
                            Microsoft.Win32.RegistryHive.LocalMachine, registryView)).CreateSubKey(registryPath);
                }

                await Task.Delay(1000);
            }

            if (subKey == null)
            {
                return (false, null);
            }

            var monitor = new RegistryMonitor(subKey,
                isWatchSubTree: isWatchSubTree);
            monitor.Start();
            Log.Info($"[RegistryMonitor] 监听{subKey}成功");
            return (true, monitor);
        }
        catch (Exception e)
        {
            Log.Error($"[RegistryMonitor] 监控注册表失败：{e.Message}", e);
            return (false, null);
        }
        finally
        {
            // Disposing here is allowed because the monitor kept only the key's name and view.
            subKey?.Dispose();
        }
    }

    public void Dispose()
    {
        // Because Stop throws once _disposed is set, a second Dispose throws
        // ObjectDisposedException.
        Stop();
        _disposed = true;
        GC.SuppressFinalize(this);
    }

    // Trigger RegChanged Event
    private void OnRegChanged()
    {
        // The sender here is null, unlike ErrorOccurred, which passes the monitor.
        RegChanged?.Invoke(null, EventArgs.Empty);
    }

    // Trigger Error Event
    private void OnError(Exception e)
    {
        ErrorOccurred?.Invoke(this, new(e));
    }
}
