/*
 * Public entry points for the system actions: each method checks the running OS and forwards to
 * the matching helper in the other partial. Any platform a method does not handle gets
 * NotSupportedException. On Windows, ShowDesktop also hides the sidebar and sends two posts
 * through Esb.UdiClient before hiding the launcher. ShowKeyboard returns the helper's task, so
 * callers can await the Linux fallback chain.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using static JalviRa.Apis.Esb;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Native.Windows.NativeHelpers;
using JalviRa.Utils.IO;
using Tmds.DBus.Protocol;
using JalviRa.UI.Settings.Abroad;

namespace JalviRa.Utils;

/// <summary>
/// 处理一些系统行为。
/// 此类的实现使用到了 <c>.OS.cs</c> 中的代码。
/// </summary>
public static partial class SystemBehaviour
{
    /// <summary>
    /// Linux only; the Windows counterpart, ShowTaskManager, is likewise single-platform.
    /// </summary>
    public static void ShowSystemMonitor()
    {
        if (OperatingSystem.IsLinux())
        {
            ShowSystemMonitorOnLinux();
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    public static void ShowTaskManager()
    {
        if (OperatingSystem.IsWindows())
        {
            ShowTaskManagerOnWindows();
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    public static void ShowSystemFolder(string? startupPath = null)
    {
        if (OperatingSystem.IsWindows())
        {
            ShowSystemFolderOnWindows(startupPath);
        }
        else if (OperatingSystem.IsLinux())
        {
            ShowSystemFolderOnLinux(startupPath);
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Windows has no USB-specific view here, so the same folder opener as ShowSystemFolder runs
    /// with startupPath.
    /// </summary>
    public static void ShowUsbDiskFolder(string? startupPath = null)
    {
        if (OperatingSystem.IsWindows())
        {
            ShowSystemFolderOnWindows(startupPath);
        }
        else if (OperatingSystem.IsLinux())
        {
            ShowUsbDiskFolderOnLinux(startupPath);
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    public static void ShowDesktop()
    {
        if (OperatingSystem.IsWindows())
        {
            // HideAsync and ShowDesktopOnWindows are started without being awaited, so the posts
            // and launcher hiding below run without waiting for windows to finish minimizing.
            Container.Current.EnsureGet<ISideBarService>().HideAsync();
            ShowDesktopOnWindows();
            Apis.Esb.UdiClient.PostAsync("/v1/container/callapi/activity/showDock",
                                "{\"params\":[{\"status\":true}]}");
            Apis.Esb.UdiClient.PostAsync("/v1/seewo/launcher/visible",
                                "{\"visible\":false}");
            
            // 海外版需要额外隐藏启动器
            NorverexLauncherHelper.HideNorverexLauncher();
            
        }
        else if (OperatingSystem.IsLinux())
        {
            ShowDesktopOnLinux();
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Returns the platform task instead of awaiting it; on other platforms the exception is thrown
    /// synchronously, not through a faulted task.
    /// </summary>
    public static Task ShowKeyboard()
    {
        if (OperatingSystem.IsWindows())
        {
            return ShowKeyboardOnWindows();
        }

        if (OperatingSystem.IsLinux())
        {
            return ShowKeyboardOnLinux();
        }

        throw new NotSupportedException();
    }

    public static void ShowRunCmd()
    {
        if (OperatingSystem.IsWindows())
        {
            ShowRunCmdOnWindows();
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// This and the two methods below act on the handle recorded by WindowActivationListener, not
    /// on a window chosen at call time.
    /// </summary>
    public static void MaximizeLastWindow()
    {
        if (OperatingSystem.IsWindows())
        {
            MaximizeLastWindowOnWindows();
        }
        else if (OperatingSystem.IsLinux())
        {
            MaximizeLastWindowOnLinux();
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    public static void MinimizeLastWindow()
    {
        if (OperatingSystem.IsWindows())
        {
            MinimizeLastWindowOnWindows();
        }
        else if (OperatingSystem.IsLinux())
        {
            MinimizeLastWindowOnLinux();
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    public static void ExitLastWindow()
    {
        if (OperatingSystem.IsWindows())
        {
            ExitLastWindowOnWindows();
        }
        else if (OperatingSystem.IsLinux())
        {
            ExitLastWindowOnLinux();
        }
        else
        {
            throw new NotSupportedException();
        }
    }
}
