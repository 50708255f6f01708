/*
 * Adds a window step to the lifetime builder that hooks process-wide handlers for unobserved task
 * exceptions and for UI-thread dispatcher exceptions. The dispatcher filter opts every exception
 * into catching. The handler then marks it handled, logs it and asks each open SideToggleWindow to
 * reset, so the UI thread keeps running.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Threading;
using DotNetCampus.Logging;
using static JalviRa.Apis.Esb;
using JalviRa.Framework.Hosting;
using JalviRa.UI.SideBars.Views;

namespace JalviRa.Startup;

/// <summary>
/// 异常处理
/// </summary>
public static class ExceptionStartup
{
    /// <summary>
    /// 捕获异常
    /// </summary>
    /// <param name="builder"></param>
    /// <returns></returns>
    public static DesktopWindowLifeTimeBuilder CatchUnhandledExceptions(this DesktopWindowLifeTimeBuilder builder)
    {
        // The handlers are attached when the builder runs this window callback, not when
        // CatchUnhandledExceptions is called.
        builder.WithWindow(static _ =>
        {
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;

            Dispatcher.UIThread.UnhandledExceptionFilter += UIThread_UnhandledExceptionFilter;
            Dispatcher.UIThread.UnhandledException += UIThread_UnhandledException;
        });

        return builder;

        static void UIThread_UnhandledExceptionFilter(object? sender, DispatcherUnhandledExceptionFilterEventArgs e)
        {
            // Without RequestCatch the dispatcher would not catch the exception, and
            // UnhandledException would not be raised for it.
            e.RequestCatch = true;
        }

        static void UIThread_UnhandledException(object? sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;

            // 记录日志
            Log.Error($"[{nameof(App)}] DispatcherUnhandledException", e.Exception);

            // 重置 SideBar
            try
            {
                // A failing reset, or a null App, throws inside this try and is only logged, so a
                // reset failure does not escape the handler.
                foreach (var sideBar in Apis.Esb.App!.Windows.OfType<SideToggleWindow>())
                {
                    sideBar.SafeResetWhenDispatcherUnhandledException();
                }
            }
            catch (Exception ex)
            {
                Log.Error($"[{nameof(App)}] DispatcherUnhandledException Catch", ex);
            }
        }

        static void TaskSchedulerOnUnobservedTaskException(object? sender,
            UnobservedTaskExceptionEventArgs e)
        {
            // 未监听的 Task 异常，可能在订阅事件里面发生，也有可能在 Rx 或 async 中的异常
            // await 异步方法，本身会吃到并抛出这方法中的第一个异常，可以走到这里
            // async void 这种会直接导致进程崩溃，因为托管代码没有谁可以吃到异常，再往上就是 Native 代码了。
            // 当一个 Task 异常不监听，就会走到这里，如果监听了 Task.Exception 就不会走到这里。
            e.SetObserved();
            // 真是奇怪哈，Task 里面出现了异常，然而只有到 Task 被 GC 时会走到这里，如果开发者不对 Task finalize 导致 GC 触发太慢，这可能就会爆炸哈
            Log.Error($"[{nameof(App)}] UnobservedTaskException", e.Exception);
        }
    }
}
