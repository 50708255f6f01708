/*
 * Finds the screen a window or control is on. If that fails it falls back to the screen of any
 * other application window, then to the primary screen, and logs a warning when none is found.
 */
using Avalonia.Controls;
using Avalonia.Platform;
using Avalonia.Threading;
using DotNetCampus.Logging;
using System.Linq;

namespace JalviRa.UI.Utils;

public static class ScreenExtensions
{
    /// <summary>
    /// 安全获取屏幕（线程安全）。
    /// </summary>
    /// <remarks>
    /// 在非 UI 线程访问窗口的屏幕会导致 <see cref="System.InvalidOperationException"/> 异常，
    /// 所以此处在 UI 线程外获取屏幕的情况包装为 <see cref="Dispatcher.UIThread"/>。
    /// </remarks>
    public static Screen? SafeGetScreen(this Window window)
    {
        // Off the UI thread the lookup runs synchronously on the UI thread through Invoke, so the
        // caller blocks until it returns.
        return Dispatcher.UIThread.CheckAccess()
            ? InvokeGetScreen()
            : Dispatcher.UIThread.Invoke(InvokeGetScreen);

        Screen? InvokeGetScreen()
        {
            var screen = window.Screens.ScreenFromWindow(window)
                   ?? Apis.Esb.App?.Windows.Where(x => x != window)
                       .Select(x => x.Screens.ScreenFromWindow(x))
                       .FirstOrDefault(x => x is not null)
                   ?? window.Screens.Primary;
            if (screen is null) Log.Warn("[App] Cannot get screen from window.");
            return screen;
        }
    }

    /// <summary>
    /// 获取控件所在窗口的屏幕。
    /// </summary>
    /// <remarks>
    /// 若获取不到，则依次尝试其他窗口所在的屏幕和主屏幕。
    /// </remarks>
    public static Screen? SafeGetScreen(this Control control)
    {
        // This overload reads screens on the caller's thread; when the control is not inside a
        // Window, only other application windows can supply a screen.
        var w = TopLevel.GetTopLevel(control) as Window;
        var screen = w?.Screens.ScreenFromWindow(w)
                     ?? Apis.Esb.App?.Windows.Where(x => x != w)
                         .Select(x => x.Screens.ScreenFromWindow(x))
                         .FirstOrDefault(x => x is not null)
                     ?? w?.Screens.Primary;
        if (screen is null) Log.Warn("[App] Cannot get screen from window.");
        return screen;
    }
}
