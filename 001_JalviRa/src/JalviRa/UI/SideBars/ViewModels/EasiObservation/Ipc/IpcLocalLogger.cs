/*
 * Forwards the IPC library's log output to the application's log. At construction it reads
 * IpcDebugLogEnabled once and, if it is set, lowers MinLogLevel to Debug. Log maps Debug and
 * Information to Info entries and Error or higher to Error entries. Every call is then passed on
 * to the base logger.
 */
using System;
using DotNetCampus.Logging;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using dotnetCampus.Ipc.Utils.Logging;
using JalviRa.Apis.Services.EasiObservation;
using LogLevel = dotnetCampus.Ipc.Utils.Logging.LogLevel;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation.Ipc;

/// <summary>
/// 自定义的 IPC 日志器，用于将 IPC 日志输出到应用的日志系统中。
/// </summary>
internal class IpcLocalLogger : IpcLogger
{
    public IpcLocalLogger(string name) : base(name)
    {
        // The setting is read once here, so a later change to it does not affect loggers that
        // already exist.
        if (Container.Current.EnsureGet<EasiObservationConfigurator>().IpcDebugLogEnabled)
        {
            // 只有当需要打印 IPC Debug 日志时，才将日志级别设置为 Debug，否则会产生大量日志，影响性能
            MinLogLevel = LogLevel.Debug;
        }
    }

    protected override void Log<TState>(LogLevel logLevel, TState state, Exception? exception,
        Func<TState, Exception?, string> formatter)
    {
        // 将 IPC 日志输出到应用的日志系统中
        var message = formatter(state, exception);
        // A level that matches no case, such as one between Information and Error, is not written
        // here; it only reaches the base call.
        switch (logLevel)
        {
            case LogLevel.Debug:
                Sytazo.IO.Log.Info($"[IpcService] [Debug] {message}");
                break;
            case LogLevel.Information:
                Sytazo.IO.Log.Info($"[IpcService] [Info] {message}");
                break;
            case >= LogLevel.Error:
                Sytazo.IO.Log.Error($"[IpcService] [Error] {message}");
                break;
        }
        base.Log(logLevel, state, exception, formatter);
    }
}
