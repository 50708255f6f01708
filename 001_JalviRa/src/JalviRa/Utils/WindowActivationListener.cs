/*
 * Keeps LastActivateWindowHandle pointing at the most recent foreground window that is not one of
 * this Avalonia application's own windows. StartListen picks a platform. On Windows, a WinEvent
 * hook for foreground switches calls WindowProcHook, which skips FolderView or untitled windows
 * owned by explorer.exe. On Linux, a background task watches the _NET_ACTIVE_WINDOW property of
 * the X root window and skips repeats, zero handles and desktop-type windows. The static _callback
 * and _hWinEventHook hold the Windows hook between StartHookOnWindows and StopHook.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using Sytazo.X11;
using Sytazo.X11.BaseTypes;
using DotNetCampus.Logging;
using JalviRa.Native.Windows.NativeHelpers;
using System.Runtime.InteropServices;
using System.Text;

namespace JalviRa.Utils;

public static class WindowActivationListener
{
    // 定义委托类型与Windows API匹配
    private delegate void WinEventDelegate(
        nint hWinEventHook, uint eventType,
        nint hwnd, int idObject,
        int idChild, uint dwEventThread,
        uint dwmsEventTime);

    // 常量定义
    private const uint EVENT_SYSTEM_FOREGROUND = 0x0003; // 前台窗口切换事件

    // 静态变量保存以防止委托被垃圾回收
    private static WinEventDelegate? _callback;
    /// <summary>
    /// Handle returned by SetWinEventHook. It is zero when no hook has been installed or installing
    /// failed, which StopHook checks before unhooking.
    /// </summary>
    private static nint _hWinEventHook;

    /// <summary>
    /// Declared directly against libX11; the returned name string belongs to Xlib and is released
    /// with XFree after it is copied.
    /// </summary>
    [DllImport("libX11.so.6")]
    private static extern nint XGetAtomName(nint display, nint atom);
    
    [DllImport("user32.dll")]
    private static extern nint SetWinEventHook(
        uint eventMin,
        uint eventMax,
        nint hmodWinEventProc,
        WinEventDelegate lpfnWinEventProc,
        uint idProcess,
        uint idThread,
        uint dwFlags);

    [DllImport("user32.dll")]
    private static extern bool UnhookWinEvent(nint hWinEventHook);
    
    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern int GetWindowText(nint hWnd, StringBuilder lpString, int nMaxCount);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern int GetWindowTextLength(nint hWnd);
    
    /// <summary>
    /// Zero until the first qualifying activation. On Linux it is written from a thread-pool task,
    /// and on Windows from the hook callback.
    /// </summary>
    public static nint LastActivateWindowHandle { get; private set; }

    public static void StartListen()
    {
        if (OperatingSystem.IsWindows())
        {
            StartHookOnWindows();
        }
        else if (OperatingSystem.IsLinux())
        {
            StartHookOnLinux();
        }
        else
        {
            throw new PlatformNotSupportedException();
        }
    }

    private const string _NET_ACTIVE_WINDOW = "_NET_ACTIVE_WINDOW";
    private const string _NET_WM_WINDOW_TYPE = "_NET_WM_WINDOW_TYPE";
    private const string _NET_WM_WINDOW_TYPE_DESKTOP = "_NET_WM_WINDOW_TYPE_DESKTOP";
    private const string _NET_WM_NAME = "_NET_WM_NAME";
    private const string WM_NAME = "WM_NAME";

    private static void StartHookOnLinux()
    {
        // The loop below blocks on XNextEvent forever, so it runs on a pool thread and StartListen
        // returns at once.
        Task.Run(() =>
        {
            var display = X11.XOpenDisplay(null);
            // Without a display connection the listener logs an error and gives up, with no retry.
            if (display == IntPtr.Zero)
            {
                Log.Error("Failed to open XOpenDisplay, StartHookOnLinux failed");
                return;
            }

            var rootWindow = X11.XDefaultRootWindow(display);
            var activeWindowAtom = X11.XInternAtom(display, _NET_ACTIVE_WINDOW, false);
            // PropertyChangeMask on the root window delivers PropertyNotify for root properties,
            // including _NET_ACTIVE_WINDOW, which the window manager updates when focus moves.
            X11.XSelectInput(display, rootWindow, Constants.PropertyChangeMask);
            Log.Info("Listening for active window changes...");

            var lastActiveHandle = IntPtr.Zero;

            // 事件循环
            while (true)
            {
                var xEvent = new Sytazo.X11.Structs.XEvent();
                X11.XNextEvent(display, ref xEvent);

                if (xEvent.type == 28) // PropertyNotify
                {
                    if (xEvent.xproperty.atom == activeWindowAtom)
                    {
                        // 活动窗口改变了
                        var activeWindow = GetActiveWindow(display, rootWindow, activeWindowAtom);

                        // Avalonia windows are read on the UI thread. Invoke blocks this loop
                        // until their native handles come back, and an empty array is used when
                        // there is no desktop lifetime.
                        var mainWindowsHandle = Dispatcher.UIThread.Invoke(() => (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)
                            ?.Windows.Select(w => w.TryGetPlatformHandle()?.Handle).ToArray() ?? []);

                        // Activations of the app's own windows are skipped without touching
                        // lastActiveHandle.
                        if (!mainWindowsHandle.Contains(activeWindow))
                        {
                            if (activeWindow != lastActiveHandle)
                            {
                                if (activeWindow != IntPtr.Zero)
                                {
                                    // lastActiveHandle is updated before the desktop check, so a
                                    // desktop window counts as seen but is never published, and
                                    // activating it again is not logged twice.
                                    lastActiveHandle = activeWindow;
                                    var name = GetWindowName(display, activeWindow);
                                    var types = GetWindowTypes(display, activeWindow);

                                    Log.Info($"Find Active Window: {name} {string.Join(" ", types)}");

                                    // A window typed _NET_WM_WINDOW_TYPE_DESKTOP leaves
                                    // LastActivateWindowHandle on the previous window.
                                    if (!types.Contains(_NET_WM_WINDOW_TYPE_DESKTOP))
                                    {
                                        LastActivateWindowHandle = activeWindow;
                                        Log.Info($"Active Window Changed: {name} {string.Join(" ", types)}");
                                    }
                                }
                            }
                        }
                    }
                }
            }
        });
    }

    private static IntPtr GetActiveWindow(P<Display> display, IntPtr root, IntPtr activeWindowAtom)
    {
        IntPtr data;
        int format;
        nuint nitems, bytesAfter;
        Atom actualType;
        // Reads the whole property with AnyPropertyType; the length is given in 32-bit units, so
        // int.MaxValue covers any size. A status of 0 together with non-null data means success.
        if (X11.XGetWindowProperty(display, root, activeWindowAtom, IntPtr.Zero, new IntPtr(int.MaxValue), false,
                    (Atom)IntPtr.Zero, out actualType, out format, out nitems, out bytesAfter, out data) == 0 &&
            data != IntPtr.Zero)
        {
            // The property holds window ids, which Xlib returns as C longs, pointer-sized on
            // 64-bit Linux, so the first one is read as an IntPtr.
            var activeWindow = Marshal.ReadIntPtr(data);
            X11.XFree(data);
            return activeWindow;
        }

        // Zero means the property could not be read, and the caller ignores that value.
        return IntPtr.Zero;
    }

    private static string GetWindowName(P<Display> display, IntPtr window)
    {
        var netWmNameAtom = X11.XInternAtom(display, _NET_WM_NAME, false);
        IntPtr data;
        int format;
        nuint nitems, bytesAfter;
        Atom actualType;
        if (X11.XGetWindowProperty(display, window, netWmNameAtom, IntPtr.Zero, new IntPtr(int.MaxValue), false,
                    (Atom)IntPtr.Zero, out actualType, out format, out nitems, out bytesAfter, out data) == 0 &&
            data != IntPtr.Zero)
        {
            // The property bytes are decoded with PtrToStringAnsi; a missing property yields null.
            var windowName = Marshal.PtrToStringAnsi(data);
            X11.XFree(data);
            return windowName;
        }
        return null;
    }

    private static IList<string> GetWindowTypes(P<Display> display, IntPtr window)
    {
        var netWmWindowTypeAtom = X11.XInternAtom(display, _NET_WM_WINDOW_TYPE, false);
        nuint nitems, bytesAfter;
        IntPtr data;
        Atom actualType;
        int format;
        var statusResult = X11.XGetWindowProperty(display, window, netWmWindowTypeAtom, IntPtr.Zero, new IntPtr(int.MaxValue), false,
                    (Atom)IntPtr.Zero, out actualType, out format, out nitems, out bytesAfter, out data);

        var result = new List<string>();

        if (statusResult == 0 && data != IntPtr.Zero)
        {
            // nitems counts atoms. With format 32, Xlib stores each atom as a C long, so they are
            // copied as pointer-sized values.
            var count = (long)nitems;

            if (count > 0)
            {
                var atoms = new IntPtr[count];

                Marshal.Copy(data, atoms, 0, (int)count);

                Log.Debug($"窗口类型数量: {count}");

                // Each atom is turned into its name, such as _NET_WM_WINDOW_TYPE_DESKTOP, for the
                // string comparison in the Linux loop.
                for (int i = 0; i < count; i++)
                {
                    // 获取窗口类型的字符串表示（Atom的名称）
                    IntPtr atomNamePtr = XGetAtomName((IntPtr)display, atoms[i]);
                    if (atomNamePtr != IntPtr.Zero)
                    {
                        string atomName = Marshal.PtrToStringAnsi(atomNamePtr);
                        result.Add(atomName);
                        Log.Debug($"窗口类型{i}: {atomName}");
                        // 获取到atom名称后释放内存
                        X11.XFree(atomNamePtr);
                    }
                }
            }

            X11.XFree(data);
        }

        return result;
    }

    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    private static void WindowProcHook(
        nint hWinEventHook, 
        uint eventType, 
        nint hwnd, 
        int idObject,
        int idChild, 
        uint dwEventThread, 
        uint dwmsEventTime)
    {
        // 事件处理逻辑
        if (eventType == EVENT_SYSTEM_FOREGROUND)
        {
            // Unlike the Linux loop, this reads the window list without Dispatcher; out-of-context
            // callbacks arrive on the thread that called SetWinEventHook.
            var mainWindowsHandle = (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)
                ?.Windows.Select(w => w.TryGetPlatformHandle()?.Handle).ToArray() ?? [];

            if (!mainWindowsHandle.Contains(hwnd))
            {
                try
                {
                    var title = GetWindowTitle(hwnd);
                    Log.Info($"获取到激活窗口：{title} ");
                    // Windows titled FolderView, or untitled ones, are checked for their process.
                    // When it is explorer.exe the method returns and the last handle stays as it
                    // was.
                    if (title.Equals("FolderView", StringComparison.InvariantCultureIgnoreCase) || string.IsNullOrEmpty(title))
                    {
                        try
                        {
                            var process = hwnd.GetProcessPath();
                            Log.Info($"FolderView窗口进程：{process}");

                            if (!string.IsNullOrEmpty(process) && Path.GetFileName(process).Equals("explorer.exe", StringComparison.InvariantCultureIgnoreCase))
                                return;
                        }
                        catch (Exception ex)
                        {
                            // A failed process lookup also leaves LastActivateWindowHandle
                            // unchanged.
                            Log.Warn($"获取到窗口名称为 {title} 的窗口，获取进程时异常了", ex);
                            return;
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure while reading the title is only logged; the handle is still
                    // recorded below.
                    Log.Error("获取窗口信息失败", e);
                }

                LastActivateWindowHandle = hwnd;
            }
        }
    }

    private static string GetWindowTitle(nint hWnd)
    {
        // The extra character leaves room for the terminating null that GetWindowText writes.
        int length = GetWindowTextLength(hWnd) + 1;
        var builder = new StringBuilder(length);
        GetWindowText(hWnd, builder, length);
        return builder.ToString();
    }

    /// <summary>
    /// Starts the hook
    /// </summary>
    /// <returns>True if hook was started; false otherwise</returns>
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    private static bool StartHookOnWindows()
    {
        _callback = WindowProcHook;

        const uint eventFlags = 0; // WINEVENT_OUTOFCONTEXT
        // Using the foreground event as both min and max limits the hook to that one event, and 0
        // for process and thread covers every process and thread on the desktop.
        _hWinEventHook = SetWinEventHook(
            EVENT_SYSTEM_FOREGROUND,
            EVENT_SYSTEM_FOREGROUND,
            nint.Zero,
            _callback,
            0,
            0,
            eventFlags);

        if (_hWinEventHook != nint.Zero)
        {
            return true;
        }

        Log.Warn($"[WindowActivationListener] Failed to start window activation listener");
        return false;
    }

    /// <summary>
    /// Stops the hook
    /// </summary>
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    private static void StopHook()
    {
        if (_hWinEventHook != nint.Zero)
        {
            UnhookWinEvent(_hWinEventHook);
        }
    }
}
