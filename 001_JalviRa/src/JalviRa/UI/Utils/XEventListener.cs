/*
 * Runs one long-running background loop that reads X events over its own display connection.
 * ConfigureNotify events on the root window are reported as new screen bounds to the single screen
 * callback. UnmapNotify events on registered windows go to that window's callback. Each Start
 * increments _generation, and the loop thread keeps its own number in a thread-static field, so a
 * loop exits once a newer one has started or _isRunning is cleared. Registering a window restarts
 * the loop, because window event masks are selected only when a loop begins.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using DotNetCampus.Logging;
using JalviRa.Native.Linux.NativeHelpers;
using JalviRa.Native.Linux.NativeWrappers;
using JalviRa.UI.Utils;

namespace JalviRa.UI.Utils;

/// <summary>
/// 监听 X 事件，参考 Avalonia.X11.XPlatform
/// </summary>
[System.Runtime.Versioning.SupportedOSPlatform("linux")]
internal class XEventListener
{
    public static XEventListener Instance { get; } = new();

    /// <summary>
    /// Keyed by native window handle; registering the same handle again replaces its callback.
    /// </summary>
    private readonly IDictionary<IntPtr, Action> _windowUnmapNotifyActions = new Dictionary<IntPtr, Action>();
    private bool _isRunning;
    private int _generation;

    /// <summary>
    /// Thread-static, so each loop thread keeps the generation it was started with while
    /// _generation holds the newest one.
    /// </summary>
    [ThreadStatic]
    private static int _loopGeneration;

    private PixelRect _lastScreenBounds;
    private Action<PixelRect>? _onScreenChanged;

    public bool IsRunning => _isRunning;

    /// <summary>
    /// 注册屏幕分辨率改变回调。Avalonia 有提供 <see cref="Avalonia.Controls.Screens"/> 接口用于监听被动监听屏幕变化。
    /// 但是，Avalonia 仅在用户拖拽窗口至不同屏幕时才更新当前屏幕的缩放比例，因此需要手动监听屏幕缩放变化。
    /// </summary>
    /// <param name="onScreenChanged"></param>
    public void RegisterScreenChanged(Action<PixelRect> onScreenChanged)
    {
        // Only one screen callback is kept, and a later registration replaces it. Start does
        // nothing if a loop is already running.
        _onScreenChanged = onScreenChanged;
        Start();
    }

    public void RegisterWindowUnmapNotify(IntPtr window, Action onWindowUnmap)
    {
        _windowUnmapNotifyActions[window] = onWindowUnmap;

        // Stop clears the flag and Start launches a new loop with a new generation, so the new
        // registration is picked up. The old loop leaves only after its next event.
        Stop();
        Start();
    }

    /// <summary>
    /// 开始监听事件
    /// </summary>
    private void Start()
    {
        if (_isRunning)
        {
            return;
        }

        if (!OperatingSystem.IsLinux())
        {
            return;
        }

        _isRunning = true;
        // The increment is atomic. The captured value is copied into the thread-static field on
        // the loop's own thread.
        int generation = Interlocked.Increment(ref _generation);
        // LongRunning hints that the loop should get a dedicated thread, since XNextEvent blocks
        // while it waits.
        Task task = new(
            () =>
            {
                if (OperatingSystem.IsLinux())
                {
                    _loopGeneration = generation;
                    Run();
                }
            },
            TaskCreationOptions.LongRunning);
        task.Start();
    }

    /// <summary>
    /// 结束监听事件
    /// </summary>
    private void Stop()
    {
        _isRunning = false;
    }

    [System.Runtime.Versioning.SupportedOSPlatform("linux")]
    private void Run()
    {
        // 必须在同一线程，不能在 Start 方法中调用 XDisplayOpen
        using XDisplay display = XDisplay.Open(0);
        IntPtr defaultRootWindow = XLib.XDefaultRootWindow((IntPtr) display);

        // X11 订阅消息：StructureNotifyMask | ExposureMask
        XLib.XSelectInput((IntPtr) display, defaultRootWindow, 163840);
        foreach (IntPtr window in _windowUnmapNotifyActions.Keys)
        {
            // StructureNotifyMask
            XLib.XSelectInput((IntPtr) display, window, 131072);
        }

        while (_isRunning && _loopGeneration == Volatile.Read(ref _generation))
        {
            // XNextEvent blocks until an event arrives, so a stopped or superseded loop notices
            // only after one more event. The generation check right after it keeps the old and new
            // loops from both handling that event.
            XLib.XNextEvent((IntPtr) display, out XEvent xEvent);
            if (_loopGeneration != Volatile.Read(ref _generation))
            {
                break;
            }

            if (xEvent.type == XEventName.ConfigureNotify)
            {
                XConfigureEvent xConfigureEvent = xEvent.ConfigureEvent;
                if (xEvent.ConfigureEvent.window.Equals(defaultRootWindow))
                {
                    // 使用 ConfigureNotify 可以在执行完屏幕分辨率发生改变的事件后一次性得知变化的尺寸。
                    PixelRect newScreenBounds = new(xConfigureEvent.x, xConfigureEvent.y, xConfigureEvent.width,
                        xConfigureEvent.height);
                    Log.Debug($"[App] ConfigureNotify {newScreenBounds}.");

                    // 在屏幕分辨率变化时会收到多个相同的事件，经过测试，需要进行缓存，才不是重复调用。
                    if (newScreenBounds != _lastScreenBounds)
                    {
                        _lastScreenBounds = newScreenBounds;
                        _onScreenChanged?.Invoke(newScreenBounds);
                    }
                }
            }
            else if (xEvent.type == XEventName.UnmapNotify)
            {
                IntPtr window = xEvent.ConfigureEvent.window;
                Log.Debug($"[App] window {window} UnmapNotify.");
                if (_windowUnmapNotifyActions.TryGetValue(window, out Action? action))
                {
                    action();
                }
            }
        }
    }
}
