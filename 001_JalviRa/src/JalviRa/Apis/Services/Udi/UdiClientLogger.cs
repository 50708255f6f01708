/*
 * Forwards the UDI library's log calls to the application log, prefixed with [UDIClient]; the log
 * context is ignored.
 */
using System;
using Sytazo.Udi;
using DotNetCampus.Logging;

namespace JalviRa.Apis.Services.Udi;

public class UdiClientLogger : Sytazo.Udi.ILogger
{
    public void Info(UdiLogContext logContext, string message, Exception? exception = null)
    {
        // Info uses the general Log call with a formatter that returns the text unchanged.
        Log.Current.Log(LogLevel.Information, default, $"[UDIClient] {message}", exception, (s, ex) => s);
    }

    public void Warn(UdiLogContext logContext, string message, Exception? exception = null)
    {
        Log.Warn($"[UDIClient] {message}", exception);
    }

    public void Error(UdiLogContext logContext, string message, Exception? exception = null)
    {
        Log.Error($"[UDIClient] {message}", exception);
    }
}
