/*
 * Provides the platform-specific halves of the system actions. The public dispatchers in the other
 * partial call these private OS-named helpers after checking the OS. Windows helpers work through
 * User32 calls or the shell.application COM object. Linux helpers start xdotool, xwininfo, onboard
 * or a desktop's system monitor, or send a D-Bus call. The last-window actions on both platforms
 * act on WindowActivationListener.LastActivateWindowHandle, and the Linux system-monitor helper
 * caches the command it picks in a static field for later calls. Most Windows helpers catch and
 * log their failures, while the Linux launches let exceptions reach the caller.
 */
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.DesktopWindows;
using JalviRa.Native.Windows.NativeHelpers;
using JalviRa.UI.Core;
using JalviRa.UI.SideBars.Views;
using JalviRa.Utils.IO;
using JalviRa.UI.Settings.Abroad;
using Lsj.Util.Win32;
using Lsj.Util.Win32.BaseTypes;
using Lsj.Util.Win32.Enums;
using Lsj.Util.Win32.Structs;
using Tmds.DBus.Protocol;
using Process = System.Diagnostics.Process;

namespace JalviRa.Utils;

public static partial class SystemBehaviour
{
    #region 系统资源管理器

    /// <summary>
    /// Cached Linux system-monitor command; it stays null until ShowSystemMonitorOnLinux finds a
    /// matching session process, and after that later calls skip the process scan.
    /// </summary>
    private static string? _systemMonitorCommand = null;

    /// <summary>
    /// 进程名（可以用这个进程名字来查找到这个进程对应桌面环境，以便确定为这个桌面环境选择对应的资源管理器程序）
    /// 字典的值：这个桌面环境对应的资源管理器程序（没有启动资源管理器程序就启动它）。
    /// </summary>
    private static readonly Dictionary<string, string> ProcessToDesktopEnvMap = new()
    {
        ["gnome-shell"] = "gnome-system-monitor", // Gnome 桌面
        ["ksmserver"] = "ksysguard", // KDE 桌面
        ["xfce4-session"] = "xfce4-taskmanager", // Xfce 桌面
        ["lxsession"] = "lxtask", // LXDE 桌面
        ["lxqt-session"] = "qps", // LXQt 桌面
        ["mate-session"] = "mate-system-monitor", // Mate 桌面
        ["cinnamon-session"] = "gnome-system-monitor", // Cinnamon 桌面（基于 Gnone）
        ["ukui-session"] = "ukui-system-monitor", // UKUI 桌面（基于 Gnone）
        ["dde-session"] = "deepin-system-monitor", // Deepin 桌面
    };

    /// <summary>
    /// Picks the command from the first map entry, in enumeration order, whose key occurs in any
    /// running process name, caches it and launches it with ShellExecutor.RunNohupLinuxBash; for
    /// example, a running gnome-shell selects gnome-system-monitor.
    /// </summary>
    [SupportedOSPlatform("linux")]
    private static void ShowSystemMonitorOnLinux()
    {
        // 如果没有找到已经确定好的资源管理器，则尝试一次寻找对应的资源管理器并启动。
        if (string.IsNullOrEmpty(_systemMonitorCommand))
        {
            // One process snapshot is taken and reused for every map entry.
            var processes = Process.GetProcesses();
            foreach (var (processNamePattern, resourceManagerProcess) in ProcessToDesktopEnvMap)
            {
                // Case-insensitive substring test, so a key also matches any longer process name
                // that contains it.
                if (processes.Any(p => p.ProcessName.Contains(processNamePattern, StringComparison.OrdinalIgnoreCase)))
                {
                    _systemMonitorCommand = resourceManagerProcess;
                    break;
                }

                // Logged for each entry that fails before a hit, so a successful lookup can still
                // log several misses.
                Log.Info($"[SystemBehaviour] 未找到进程 {processNamePattern}。");
            }
        }


        ShellExecutor.RunNohupLinuxBash(_systemMonitorCommand);
    }

    /// <summary>
    /// Hands the recorded handle to xdotool windowactivate; no window state is read, so nothing
    /// here decides between restore and maximize.
    /// </summary>
    [SupportedOSPlatform("linux")]
    private static void MaximizeLastWindowOnLinux() =>
        ShellExecutor.RunLinuxBash($"xdotool windowactivate {WindowActivationListener.LastActivateWindowHandle}");

    [SupportedOSPlatform("linux")]
    private static void MinimizeLastWindowOnLinux() =>
        ShellExecutor.RunLinuxBash($"xdotool windowminimize {WindowActivationListener.LastActivateWindowHandle}");

    /// <summary>
    /// xdotool windowclose acts on the same recorded handle as the activate and minimize helpers.
    /// </summary>
    [SupportedOSPlatform("linux")]
    private static void ExitLastWindowOnLinux() =>
        ShellExecutor.RunLinuxBash($"xdotool windowclose {WindowActivationListener.LastActivateWindowHandle}");

    /// <summary>
    /// If the bundled finder directory exists, the container launcher opens its desktop view and
    /// startupPath is ignored; otherwise startupPath, or the user's Desktop folder when it is null,
    /// opens with the shell's default handler.
    /// </summary>
    private static void ShowSystemFolderOnLinux(string? startupPath)
    {
        if (Directory.Exists("/usr/local/share/LightAppRendersResources/lightapp-finder"))
        {
            Process.Start(new ProcessStartInfo("lastos-container", "open lightapp-finder active:desktopFile")
            {
                UseShellExecute = true
            });
        }
        else
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = startupPath ?? Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                UseShellExecute = true
            });
        }
    }

    /// <summary>
    /// Same as ShowSystemFolderOnLinux except the launcher is asked for the USB drive view; the
    /// fallback still opens startupPath or the Desktop folder, not a drive path.
    /// </summary>
    private static void ShowUsbDiskFolderOnLinux(string? startupPath)
    {
        if (Directory.Exists("/usr/local/share/LightAppRendersResources/lightapp-finder"))
        {
            Process.Start(new ProcessStartInfo("lastos-container", "open lightapp-finder active:myUSBDrive")
            {
                UseShellExecute = true
            });
        }
        else
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = startupPath ?? Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                UseShellExecute = true
            });
        }
    }

    #endregion // 系统资源管理器

    #region 显示桌面

    /// <summary>
    /// Any exception from starting taskmgr.exe is swallowed, so a failed launch is silent to the
    /// caller.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static void ShowTaskManagerOnWindows()
    {
        try
        {
            ShellExecutor.StartSystemPlatformProcessOnWindows("taskmgr.exe", string.Empty);
        }
        catch
        {
            // 目前可以忽略。
        }
    }

    /// <summary>
    /// Opens startupPath, or the Desktop folder when it is null, through shell execute;
    /// ShowUsbDiskFolder also uses this on Windows.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static void ShowSystemFolderOnWindows(string? startupPath)
    {
        Process.Start(new ProcessStartInfo
        {
            FileName = startupPath ?? Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
            UseShellExecute = true
        });
    }

    /// <summary>
    /// The EnumAllWindowsToMinimize switch picks the strategy. When it is off, the desktop is
    /// toggled through shell.application. When it is on, every user-visible top-level window that
    /// has a minimize box is minimized, except this app's side-toggle windows and main window.
    /// Errors are logged, not thrown.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static async Task ShowDesktopOnWindows()
    {
        try
        {
            if (!ClientEdition.Current.FeatureSwitches.EnumAllWindowsToMinimize)
            {
                // 这个功能默认无法在状态栏最小化。
                dynamic? sh = Activator.CreateInstance(Type.GetTypeFromProgID("shell.application")!);
                // ToggleDesktop is a toggle, so a second call can bring back the windows the first
                // one hid.
                sh!.ToggleDesktop();
                return;
            }
            else
            {
                // 枚举所有可见的顶层窗口，然后一一最小化。
                // 各种方式都有问题。但是利用 EnumWindows() 最靠谱。
                var wins = await new DesktopWindowManager().FindAllUserVisibleTopLevelWindowsAsync();

                // 排除自己的窗口。不然只要点一把“最大化桌面”组件，就会导致关不掉、关掉又弹出来。
                var selfSideWindows = new List<nint?>();
                // Handles are collected only under the classic desktop lifetime; otherwise the
                // exclusion list stays empty and every window is a candidate.
                if (Avalonia.Application.Current?.ApplicationLifetime is
                    IClassicDesktopStyleApplicationLifetime desktop)
                {
                    // A window without a platform handle adds a null entry, which never equals a
                    // real window id.
                    selfSideWindows.AddRange(desktop.Windows.OfType<SideToggleWindow>()
                        .Select(w => w.TryGetPlatformHandle()?.Handle));

                    // 状态栏窗口难以区分。直接硬编码排除最前面一个未必能区分两个侧栏。
                    // 因此硬编码排除在代码上独立的状态栏窗口 StatusBarWindow 的 MainWindow。
                    selfSideWindows.Add(desktop.MainWindow?.TryGetPlatformHandle()?.Handle);
                }

                var selfWindows = selfSideWindows.ToArray();

                // 最小化顶层窗口。
                foreach (var win in wins)
                {
                    // The per-window try keeps one failing window from stopping the rest of the
                    // loop.
                    try
                    {
                        // 选择把自己的窗口地址排除掉
                        if (selfWindows.Contains(win.Id))
                            continue;

                        var windowInfo = new WINDOWINFO();
                        // If GetWindowInfo fails, that window is left as it is.
                        if (User32.GetWindowInfo((HWND)win.Id, ref windowInfo))
                        {
                            // Only windows with WS_MINIMIZEBOX are minimized, so windows without a
                            // minimize button stay visible.
                            if (windowInfo.dwStyle.HasFlag(WindowStyles.WS_MINIMIZEBOX))
                            {
                                // 可以最小化

                                // 判断最简单的方法。
                                User32.ShowWindow((HWND)win.Id, ShowWindowCommands.SW_SHOWMINIMIZED);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Warn($"Minimize window Error {win?.Id} {win?.Title}", e);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Log.Warn("ShowDesktopOnWindows Error", e);
        }
    }

    /// <summary>
    /// Minimizes each reported window whose owner pid can be read and differs from this process.
    /// Windows with an unreadable pid are skipped, and the pid check keeps this app's own windows
    /// up.
    /// </summary>
    [SupportedOSPlatform("linux")]
    private static void ShowDesktopOnLinux()
    {
        var wins = DesktopWindowManager.GetAllLinuxWindowIds();
        var selfProcessId = Environment.ProcessId;
        foreach (var win in wins)
        {
            var success = TryGetProcessIdByWindowId(win, out var processId);
            Log.Debug($"[ShowDesktop]{selfProcessId} 找到窗口 pid:{processId} wid:{win} ");
            if (success && processId != selfProcessId)
            {
                Log.Debug($"准备最小化窗口 pid:{processId} wid:{win}");
                ShellExecutor.RunLinuxBash($"xdotool windowminimize {win}");
            }
        }
    }

    /// <summary>
    /// Runs xwininfo with the id in hex (wid 255 becomes 0xFF) and parses the colon-separated
    /// output. Returns true only for a nonzero parsed pid.
    /// </summary>
    [SupportedOSPlatform("linux")]
    private static bool TryGetProcessIdByWindowId(nint wid, out int pid)
    {
        var winInfo = ShellExecutor.RunLinuxBash($"xwininfo -id 0x{wid:X} -all");
        var winInfoDictionary =
            new ConfParser() { Separator = ':' }
                .ParseSection(winInfo);
        // A missing "Process id" line gives an empty value. Only the leading token is
        // kept, because the value can carry trailing text after a space; for example "1234
        // (guessed)" becomes 1234.
        var processId = winInfoDictionary.GetValueOrDefault("Process id") ?? "";
        var idSeparatorIndex = processId.IndexOf(' ');
        var processIdStr = idSeparatorIndex > 0 ? processId[..idSeparatorIndex] : processId;
        // Invariant NumberStyles.Integer accepts surrounding whitespace and a sign; a failed parse
        // yields 0, which makes the method return false.
        pid = int.TryParse(processIdStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out var p) ? p : 0;
        return pid != 0;
    }

    #endregion // 显示桌面

    #region 虚拟键盘

    /// <summary>
    /// The D-Bus keyboard is tried first, and onboard is the fallback only when that call fails.
    /// `which onboard` decides whether onboard is installed. If no onboard process is running, one
    /// is started and awaited for up to two seconds. onboard is then started again and its stderr
    /// is logged.
    /// </summary>
    [SupportedOSPlatform("linux")]
    private static async Task ShowKeyboardOnLinux()
    {
        if (!await ShowVirtualKeyboardByDBus())
        {
            // 默认 Lite 版会用 onboard-simple 这一个命令，并不是 onboard 命令。
            var whichToggleProcess = Process.Start(new ProcessStartInfo("which", "onboard")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // A null process means which could not be started, so onboard is launched directly
            // without checking that it exists.
            if (whichToggleProcess is null)
            {
                Log.Warn("Failed to start which. Try to start 'onboard' directly.");
                Process.Start("onboard");
                // 返回
                return;
            }

            // 得到脚本执行的结果
            var output = await whichToggleProcess.StandardOutput.ReadToEndAsync();
            // Non-empty which output is taken to mean onboard was found on the PATH.
            if (!string.IsNullOrWhiteSpace(output))
            {
                // 有找到，先尝试关闭
                if (Process.GetProcessesByName("onboard").Length == 0)
                {
                    var exitTask = Process.Start(new ProcessStartInfo("onboard")
                    {
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true
                    })?.WaitForExitAsync() ?? Task.CompletedTask;
                    // WhenAny caps the wait at two seconds; an onboard still running after that is
                    // not stopped.
                    await Task.WhenAny(Task.Delay(TimeSpan.FromSeconds(2)), exitTask);
                }

                // 再运行
                var process = Process.Start(new ProcessStartInfo("onboard")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                });

                if (process is null)
                {
                    Log.Warn("[ShowKeyboard] Failed to start onboard.");
                    // 返回。
                    return;
                }

                // 获取错误输出
                var error = await process.StandardError.ReadToEndAsync();
                // The stderr read above completes only once onboard closes that stream, so this
                // method stays pending for that long.
                if (!string.IsNullOrWhiteSpace(error))
                {
                    // 解析这个错误，如果依赖不足就导致无法执行脚本。
                    Log.Info("[ShowKeyboard] Error when start onboard:" + Environment.NewLine + error);
                }
            }
            else
            {
                // 没有找到 onboard 提升找不到。
                Log.Warn("[ShowKeyboard] 'onboard' is not installed.");
            }
        }
    }

    /// <summary>
    /// 是否通过 D-Bus 服务来显示虚拟键盘。<br/>
    /// 此方法更适合对使用 MacOS 风格打键盘的 Linux 发行版。因为有些发行版已经使用 Fcitx5 输入法了，但没有自带虚拟键盘必须安装 Fcitx5 虚拟键盘并依赖 Fcitx5 底层的 D-Bus 提供的虚拟键盘 API。
    /// 使用这种方式冲洗 Fcitx5 虚拟键盘供其他软件调用的常规方式。虽然 Fcitx5 虚拟键盘是作为输入法形式提供的但是并不直接绑定到输入法模块。
    /// 已知：
    /// UOS 可正常使用
    /// </summary>
    /// <returns>是否成功执行。如返回 false 则尝试回退到 onboard 寻找。</returns>
    [SupportedOSPlatform("linux")]
    private static async Task<bool> ShowVirtualKeyboardByDBus()
    {
        // Sends ShowVirtualKeyboard to the Fcitx5 virtual keyboard interface on the session bus.
        // Returns false on any exception from getting the connection or from the call, which makes
        // the caller fall back to onboard.
        try
        {
            var connection = Connection.Session;
            await connection.CallMethodAsync(CreateMessage());

            MessageBuffer CreateMessage()
            {
                // The writer is disposed when the local function returns; the MessageBuffer it
                // built is what gets sent.
                using var writer = connection.GetMessageWriter();
                writer.WriteMethodCallHeader(
                    destination: "org.fcitx.Fcitx5",
                    path: "/virtualkeyboard",
                    @interface: "org.fcitx.Fcitx.VirtualKeyboard1",
                    member: "ShowVirtualKeyboard"
                );
                return writer.CreateMessage();
            }
        }
        catch (Exception ex)
        {
            Log.Warn("[ShowKeyboard] Failed to show virtual keyboard by D-Bus.", ex);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Wraps a synchronous launch in a completed task so it fits the same Task-returning shape as
    /// the Linux keyboard method.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static Task ShowKeyboardOnWindows()
    {
        ScreenKeyboardHelper.StartScreenKeyboard();
        return Task.CompletedTask;
    }

    #endregion // 虚拟键盘

    #region 窗口显示行为

    /// <summary>
    /// FileRun opens the shell's Run dialog; COM failures are logged.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static void ShowRunCmdOnWindows()
    {
        try
        {
            dynamic? sh =
                Activator.CreateInstance(Type.GetTypeFromProgID("shell.application")!);
            sh!.FileRun();
        }
        catch (Exception e)
        {
            Log.Warn("ShowRunCmdOnWindows Error", e);
        }
    }

    /// <summary>
    /// If the last activated window is not visible, the all-apps view is hidden instead. A window
    /// without a maximize box is only restored. Otherwise a minimized window is restored and any
    /// other state is maximized, so a minimized window needs two calls to end up maximized.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static void MaximizeLastWindowOnWindows()
    {
        try
        {
            var wp = new WINDOWPLACEMENT();
            var wHandle = WindowActivationListener.LastActivateWindowHandle;
            if (!User32.IsWindowVisible(wHandle))
            {
                UICommands.HideAllAppsView?.Execute(null);
                return;
            }

            // When GetWindowPlacement fails, the Win32 error code is logged and the window is left
            // unchanged.
            if (User32.GetWindowPlacement(wHandle, ref wp))
            {
                Log.Info($"获取窗口当前状态 {wp.showCmd}");
                var info = new WINDOWINFO();
                if (User32.GetWindowInfo(wHandle, ref info))
                {
                    if (!info.dwStyle.HasFlag(WindowStyles.WS_MAXIMIZEBOX))
                    {
                        // 不能最大化
                        User32.ShowWindow(wHandle, ShowWindowCommands.SW_RESTORE);
                        Log.Info($"窗口 {wHandle} 不支持最大化, 只能 Restore");
                        return;
                    }
                }

                User32.ShowWindow(wHandle,
                    wp.showCmd is ShowWindowCommands.SW_MINIMIZE or ShowWindowCommands.SW_SHOWMINIMIZED or ShowWindowCommands.SW_FORCEMINIMIZE
                        ? ShowWindowCommands.SW_RESTORE
                        : ShowWindowCommands.SW_SHOWMAXIMIZED);
            }
            else
            {
                var error = Kernel32.GetLastError();
                Log.Warn($"获取窗口当前状态出错 {error}");
            }
        }
        catch (Exception ex)
        {
            Log.Warn("最大化窗口出错", ex);
            UICommands.HideAllAppsView?.Execute(null);
        }
    }

    /// <summary>
    /// Mirrors the maximize path, but the minimize-box style is checked before the placement is
    /// read. A maximized window is restored rather than minimized, so it takes two calls to reach
    /// minimized.
    /// </summary>
    private static void MinimizeLastWindowOnWindows()
    {
        try
        {
            var wp = new WINDOWPLACEMENT();
            var wHandle = WindowActivationListener.LastActivateWindowHandle;
            if (!User32.IsWindowVisible(wHandle))
            {
                UICommands.HideAllAppsView?.Execute(null);
                return;
            }

            var info = new WINDOWINFO();
            if (User32.GetWindowInfo(wHandle, ref info))
            {
                if (!info.dwStyle.HasFlag(WindowStyles.WS_MINIMIZEBOX))
                {
                    // 不能最小化
                    User32.ShowWindow(wHandle, ShowWindowCommands.SW_RESTORE);
                    Log.Info($"窗口 {wHandle} 不支持最小化, 只能 Restore");
                    return;
                }
            }

            if (User32.GetWindowPlacement(wHandle, ref wp))
            {
                User32.ShowWindow(wHandle,
                    wp.showCmd is ShowWindowCommands.SW_SHOWMAXIMIZED or ShowWindowCommands.SW_MAXIMIZE
                        ? ShowWindowCommands.SW_RESTORE
                        : ShowWindowCommands.SW_SHOWMINIMIZED);
            }
            else
            {
                var error = Kernel32.GetLastError();
                Log.Warn($"获取窗口当前状态出错 {error}");
            }
        }
        catch (Exception ex)
        {
            Log.Warn("最小化窗口出错", ex);
            UICommands.HideAllAppsView?.Execute(null);
        }
    }

    /// <summary>
    /// PostMessage queues WM_CLOSE and returns without waiting for the window to handle it;
    /// exceptions are ignored.
    /// </summary>
    private static void ExitLastWindowOnWindows()
    {
        try
        {
            User32.PostMessage(WindowActivationListener.LastActivateWindowHandle, WindowMessages.WM_CLOSE,
                IntPtr.Zero,
                IntPtr.Zero);
        }
        catch
        {
        }
    }

    #endregion // 窗口显示行为
}
