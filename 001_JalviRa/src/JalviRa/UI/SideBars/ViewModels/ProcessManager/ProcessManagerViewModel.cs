/*
 * Backs the sidebar's process list. A refresh first decides from the device generation and saved
 * configuration whether the list is shown. It then enumerates up to four foreign windows on a
 * background thread and updates the bound Processes collection on the UI thread. On Linux, the Udi
 * service supplies window handles and per-window icon and screenshot paths as doubly wrapped JSON.
 * On Windows, the code enumerates top-level windows itself and writes its own screenshot and icon
 * files. UpdateProcesses merges the new list by handle, fills in each entry's images and title,
 * and logs failures instead of throwing.
 */
using System.Collections.Immutable;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text.Json;
using System.Windows.Input;
using Avalonia.Controls;
using Avalonia.Threading;
using DotNetCampus.Logging;
using dotnetCampus.Threading.Reentrancy;
using JalviRa.Apis;
using JalviRa.Apis.Services.Foundation.FridayConfig;
using JalviRa.Apis.Services.DesktopWindows;
using JalviRa.Framework.Input.Commands;
using JalviRa.Framework.Mvvm;
using JalviRa.Native.Windows.NativeHelpers;
using JalviRa.UI.Core;
using JalviRa.UI.Utils;
using JalviRa.Utils;
using JalviRa.Utils.ComponentModel;
using ReactiveUI;
using Lsj.Util.Win32;
using Lsj.Util.Win32.NativeUI;
using Lsj.Util.Win32.Structs;
using Sytazo.Net.WebServices.EventReport.Models;
using static JalviRa.Apis.Esb;

namespace JalviRa.UI.SideBars.ViewModels.ProcessManager;

public class ProcessManagerViewModel : ServiceViewModel, ISideBarDataProvider
{
    /// <summary>
    /// Every refresh requested through UpdateDataAsync goes through this wrapper rather than
    /// calling the refresh body directly.
    /// </summary>
    private readonly ReentrancyTask<bool, bool> _updateDataTask;
    /// <summary>
    /// Filled lazily during Linux enumeration; the ??= keeps retrying while the app's main window
    /// has no platform handle.
    /// </summary>
    private long? _mainWindowHandle;
    private bool _manageButtonEnabled;
    private bool _isShow;
    public bool ManageButtonEnabled
    {
        get => _manageButtonEnabled;
        set => this.RaiseAndSetIfChanged(ref _manageButtonEnabled, value);
    }

    public bool IsShow
    {
        get => _isShow;
        private set => this.RaiseAndSetIfChanged(ref _isShow, value);
    }

    /// <summary>
    /// Persists the choice, which the refresh reads back on generation 8 devices.
    /// </summary>
    public void SetIsShow(bool isShow)
    {
        IsShow = isShow;
        AppConfigurator.Of<MainConfiguration>().ShowProcessManager = isShow;
    }

    public ObservableCollection<ProcessInfo> Processes { get; } = [];
    public ICommand OpenOsdCommand { get; }

    /// <summary>
    /// Written by the background enumeration and read by UpdateProcesses once it is dispatched to
    /// the UI thread.
    /// </summary>
    private List<ProcessInfo> _processes = [];
    private readonly DesktopWindowManager _windowManager = new();

    public ProcessManagerViewModel()
    {
        _updateDataTask = new KeepLastReentrancyTask<bool, bool>(_ =>
        {
            if (!HardwareRecognizer.IsGeneration6OrLaterDevice)
            {
                IsShow = false;
                return Task.FromResult(true);
            }

            // Devices older than generation 6 never show the list. Generation 6 and 7 always show
            // it. Generation 8 follows the saved ShowProcessManager setting.
            IsShow = !HardwareRecognizer.IsGeneration8Device || AppConfigurator.Of<MainConfiguration>().ShowProcessManager;
            if (IsShow)
            {
                if (OperatingSystem.IsLinux())
                {
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        // On Linux the manage button is enabled only when this controller
                        // directory exists.
                        ManageButtonEnabled = Directory.Exists("/usr/local/share/LightAppRendersResources/sample-lightapp-controller");
                    });
                }
                else if (OperatingSystem.IsWindows())
                {
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        ManageButtonEnabled = true;
                    });
                }
                // Fire-and-forget: the wrapped task reports true before enumeration finishes. The
                // collection update is posted to the UI thread only after the list arrives.
                Task.Run(async () =>
                {
                    _processes = await GetProcessesAsync();
                    Dispatcher.UIThread.InvokeAsync(UpdateProcesses);
                });
            }
            return Task.FromResult(true);
        }, true);
        OpenOsdCommand = new ActionCommand(OpenOsd);
    }
    private void OpenOsd()
    {
        EventReportAction.ReportEvent("sidebar_process_touch_menu_click", new EventParamDictionary(0));
        OsdHelper.OpenOsd();
    }
    private async Task UpdateProcesses()
    {
        // The snapshot is taken before the merge so images from the previous refresh can still be
        // found by handle.
        var oldProcesses = Processes.ToImmutableArray();
        Processes.UpdateIfChanged(_processes, info => info.Handle);
        foreach (var processInfo in Processes)
        {
            bool isMinimizedOrHide = false;
            if (OperatingSystem.IsWindows())
            {
                // Only a previous entry that already had a thumbnail can be reused.
                var oldInfo = oldProcesses.FirstOrDefault(o => o.Handle == processInfo.Handle && o.Thumbnail is not null);

                WINDOWPLACEMENT placement = new ();
                // If GetWindowPlacement fails, the window is treated as neither minimized nor
                // hidden.
                isMinimizedOrHide = User32.GetWindowPlacement(processInfo.Handle, ref placement) && IsMinimizedOrHide(placement);
                // A minimized or hidden window with a cached thumbnail keeps its previous icon,
                // thumbnail and title instead of being captured again.
                if (oldInfo is not null && isMinimizedOrHide)
                {
                    processInfo.Icon = oldInfo.Icon;
                    processInfo.Thumbnail = oldInfo.Thumbnail;
                    processInfo.Title = oldInfo.Title;
                    continue;
                }
            }

            // The detail lookup runs on the thread pool. ConfigureAwait(true) resumes on the
            // dispatcher context, so the property assignments below happen on the UI thread.
            var (success, detail) = await Task.Run(() => TryGetWindowDetail(processInfo.Handle)).ConfigureAwait(true);
            if (!success)
            {
                // On failure the entry keeps whatever icon, thumbnail and title it already had; a
                // new entry keeps its defaults.
                continue;
            }

            // Icons load at size 48. A minimized or hidden window without a cached thumbnail gets
            // a null thumbnail rather than its screenshot.
            processInfo.Icon = ImageLoader.TryLoadFromFile(detail!.IconPath, 48);
            processInfo.Thumbnail = isMinimizedOrHide ? null : ImageLoader.TryLoadFromFile(detail!.ScreenshotPath);
            processInfo.Title = detail!.Title ?? string.Empty;
        }
    }

    /// <summary>
    /// Only the hide, minimize and show-minimized commands count; every other showCmd returns
    /// false.
    /// </summary>
    private bool IsMinimizedOrHide(WINDOWPLACEMENT placement)
    {
        switch(placement.showCmd)
        {
            case Lsj.Util.Win32.Enums.ShowWindowCommands.SW_HIDE:
            case Lsj.Util.Win32.Enums.ShowWindowCommands.SW_MINIMIZE:
            case Lsj.Util.Win32.Enums.ShowWindowCommands.SW_SHOWMINIMIZED:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Operating systems other than Linux and Windows get PlatformNotSupportedException.
    /// </summary>
    private async Task<List<ProcessInfo>> GetProcessesAsync()
    {
        if (OperatingSystem.IsLinux())
        {
            return await GetProcessesOnLinuxAsync();
        }
        else if (OperatingSystem.IsWindows())
        {
            return await GetProcessesOnWindowsAsync();
        }
        throw new PlatformNotSupportedException();
    }

    /// <summary>
    /// 使用Udi简单但是会有延迟
    /// </summary>
    /// <returns></returns>
    [SupportedOSPlatform("linux")]
    private async Task<List<ProcessInfo>> GetProcessesOnLinuxAsync()
    {
        var processes = new List<ProcessInfo>();
        try
        {
            // The response is a wrapper whose Message field is itself a JSON string holding the
            // visible window list. An empty body, empty message or null result returns an empty
            // list.
            var content = await Esb.UdiClient.GetStringAsync("/v1/iris/window/visible").ConfigureAwait(false);
            if (string.IsNullOrEmpty(content)) return processes;

            var messageWrapper = JsonSerializer.Deserialize<MessageWrapper>(content, ProcessManagerJsonContext.Default.MessageWrapper);
            if (string.IsNullOrEmpty(messageWrapper?.Message)) return processes;

            VisibleWindows? visibleWindows = JsonSerializer.Deserialize<VisibleWindows>(messageWrapper.Message, ProcessManagerJsonContext.Default.VisibleWindows);
            if (visibleWindows is null) return processes;

            foreach (var handle in visibleWindows.Handles)
            {
                _mainWindowHandle ??= Esb.App?.MainWindow?.TryGetPlatformHandle()?.Handle.ToInt64();
                if (handle == _mainWindowHandle) continue;
                processes.Add(new ProcessInfo() { Handle = handle });
                // Enumeration stops at four entries after skipping the app's main window. For six
                // visible handles with the main window second, the first, third, fourth and fifth
                // are kept.
                if (processes.Count >= 4)
                {
                    break;
                }
            }
        }
        catch (Exception e)
        {
            // Exceptions are logged, and the list built so far is returned.
            Log.Error("[ProcessManager] UpdateProcessesAsync failed.", e);
        }
        return processes;
    }

    /// <summary>
    /// 使用系统窗口枚举，效率较高，延迟较少
    /// </summary>
    /// <returns></returns>
    [SupportedOSPlatform("windows")]
    private Task<List<ProcessInfo>> GetProcessesOnWindowsAsync()
    {
        var processes = new List<ProcessInfo>();
        try
        {
            // The app's own window handles are read on the UI thread through a synchronous Invoke.
            // They are ignored together with the desktop and shell windows.
            var ignoreWindowHandles = Dispatcher.UIThread.Invoke(() => Esb.App?.Windows.Where(w => w.TryGetPlatformHandle() is not null)
                .Select(w => w.TryGetPlatformHandle()!.Handle).ToList()) ?? [];
            var desktopHandle = WindowEnumerator.GetDesktopWindow();
            var desktopShellHandle = WindowEnumerator.GetShellWindow();
            ImmutableArray<nint> ignoreWindows = [desktopHandle, desktopShellHandle, .. ignoreWindowHandles];
            var windows = WindowEnumerator.FindAll((window) =>
            {
                // UWP 系统窗口，基本显示了就是空白，全黑，或者雪花点的纯色窗口
                // 主窗口
                // 不显示的
                // 没有标题栏
                if (new Win32Window(window.Hwnd).DWMInfo.Cloaked != 0)
                {
                    return false;
                }
                // A window is kept only if it has positive width and height, is visible, and has
                // no listed system class name. It must also be outside the ignore list and have
                // none of the three tested style or extended-style bits set.
                return window.Bounds.Size.Height > 0
                       && window.Bounds.Size.Width > 0
                       && window.IsVisible
                       && !SystemClassNames.Contains(window.ClassName)
                       && !ignoreWindows.Contains(window.Hwnd)
                       && (window.WindowStyle & 0x40000000) != 0x40000000
                       && (window.WindowExStyle & 0x00000080) != 0x00000080
                       && (window.WindowExStyle & 0x08000000) != 0x08000000;
            });
            foreach (var window in windows)
            {
                if (ignoreWindows.Contains(window.Hwnd)) continue;
                // Titles and process names must match a list entry exactly, using case-sensitive
                // string equality.
                if (IgnoreWindowTitles.Contains(window.Title)) continue;
                if (IgnoreProcesses.Contains(window.ProcessName)) continue;
                processes.Add(new ProcessInfo { Handle = window.Hwnd.ToInt32(), Title = window.Title });
                if (processes.Count >= 4)
                {
                    break;
                }
            }
        }
        catch (Exception e)
        {
            Log.Error("[ProcessManager] GetProcessesOnWindowsAsync failed.", e);
        }
        // All work above is synchronous, so the list is wrapped in an already completed task.
        return Task.FromResult(processes);
    }

    /// <summary>
    /// Matched against window class names during enumeration.
    /// </summary>
    private static readonly ImmutableArray<string> SystemClassNames = ["SysListView32", "WorkerW", "Shell_TrayWnd", "Shell_SecondaryTrayWnd", "Progman"];
    private static readonly ImmutableArray<string> IgnoreWindowTitles = ["Vite App", "Norverex Desktop Assistant", "lightapp-float-ball", "lightapp-read-aloud", "DesktopRecord", "DesktopFrostScreen"];
    private static readonly ImmutableArray<string> IgnoreProcesses = ["DesktopAnnotation", "DesktopFrostScreen", "DesktopMagnifier", "DesktopTimer", "DesktopRecord", "DesktopScreenshot",
        "LuckyRandom", "RollCall"];

    /// <summary>
    /// Dispatches the detail lookup the same way enumeration does; other platforms throw.
    /// </summary>
    private static async Task<(bool, WindowInfo?)> TryGetWindowDetail(int handle)
    {
        if (OperatingSystem.IsLinux())
        {
            return await TryGetWindowDetailOnLinux(handle);
        }
        else if (OperatingSystem.IsWindows())
        {
            return await TryGetWindowDetailOnWindows(handle);
        }
        throw new PlatformNotSupportedException();
    }

    /// <summary>
    /// 使用Udi调用截图服务
    /// </summary>
    /// <param name="handle"></param>
    /// <returns></returns>
    [SupportedOSPlatform("linux")]
    private static async Task<(bool, WindowInfo?)> TryGetWindowDetailOnLinux(int handle)
    {
        try
        {
            // The reply uses the same two-level wrapping as the visible-window list: a Message
            // string containing the window detail JSON.
            var content = await Esb.UdiClient.GetStringAsync($"/v1/iris/window/details?handle={handle}").ConfigureAwait(false);
            if (string.IsNullOrEmpty(content)) return (false, null);
            var messageWrapper = JsonSerializer.Deserialize<MessageWrapper>(content, ProcessManagerJsonContext.Default.MessageWrapper);
            if (string.IsNullOrEmpty(messageWrapper?.Message)) return (false, null);
            WindowDetail? windowDetail = JsonSerializer.Deserialize<WindowDetail>(messageWrapper.Message, ProcessManagerJsonContext.Default.WindowDetail);
            // && binds tighter than ||, so the lookup fails only when Info is null or both paths
            // are empty. An icon path with an empty screenshot path still succeeds.
            if (windowDetail?.Info is null || string.IsNullOrEmpty(windowDetail.Info.IconPath) && string.IsNullOrEmpty(windowDetail.Info.ScreenshotPath))
            {
                Log.Warn($"GetWindowDetail failed! detail:{windowDetail?.Info} Icon:{windowDetail?.Info?.IconPath} Screenshot:{windowDetail?.Info?.ScreenshotPath}");
                return (false, null);
            }
            return (true, windowDetail.Info);
        }
        catch (Exception e)
        {
            Log.Error("[ProcessManager] UpdateProcessesAsync failed.", e);
        }

        return (false, null);
    }
    /// <summary>
    /// 自行实现截图，效率尚可，延迟较低
    /// </summary>
    /// <param name="handle"></param>
    /// <returns></returns>
    [SupportedOSPlatform("windows")]
    private static Task<(bool, WindowInfo?)> TryGetWindowDetailOnWindows(int handle)
    {
        try
        {
            var tempFolder = Esb.Path.TempFolder;
            // The file name is the handle plus a 12-hour time with milliseconds. Handle 1234
            // captured at 14:05:09.123 writes 1234_02_05_09_123.png.
            var screenshotFileName = System.IO.Path.Combine(tempFolder, $"{handle}_{DateTime.Now:hh_mm_ss_fff}.png");
            ScreenCaptureHelper.CaptureWindow(handle, screenshotFileName);

            _ = User32.GetWindowThreadProcessId(handle, out var processId);
            var iconFileName = System.IO.Path.Combine(tempFolder, $"icon_{handle}_{DateTime.Now:hh_mm_ss_fff}.png");
            _ = WindowExtension.TryGetProcessIconPath(handle, processId, iconFileName);
            _ = WindowExtension.TryGetWindowTitle(handle, out var title);
            return Task.FromResult<(bool, WindowInfo?)>((true, new WindowInfo { ScreenshotPath = screenshotFileName, IconPath = iconFileName, Title = title }));
        }
        catch (Exception e)
        {
            Log.Error("[ProcessManager] TryGetWindowDetailOnWindows failed.", e);
        }
        // Reached only after an exception has been logged.
        return Task.FromResult<(bool, WindowInfo?)>((false, null));
    }

    /// <summary>
    /// Outside design mode every refresh request goes through _updateDataTask.
    /// </summary>
    public Task UpdateDataAsync()
    {
        // 设计模式下直接返回，防止卡死
        if (Design.IsDesignMode) return Task.CompletedTask;
        // The argument true is passed through to the wrapped refresh, which does not use it.
        return _updateDataTask.InvokeAsync(true);
    }

    [Conditional("DEBUG")]
    private void FillDesignTimeData() =>
        Processes.AddRange([
            new ProcessInfo
            {
                Icon = new Avalonia.Media.Imaging.Bitmap(@"C:\Users\user\Desktop\test1111.jpg"),
                Thumbnail = new Avalonia.Media.Imaging.Bitmap(@"C:\Users\user\Desktop\test1111.jpg")
            },
            new ProcessInfo
            {
                Icon = new Avalonia.Media.Imaging.Bitmap(@"C:\Users\user\Desktop\test1111.jpg"),
                Thumbnail = new Avalonia.Media.Imaging.Bitmap(@"C:\Users\user\Desktop\test1111.jpg")
            },
            new ProcessInfo
            {
                Icon = null,
                Thumbnail = null
            }
        ]);
}
