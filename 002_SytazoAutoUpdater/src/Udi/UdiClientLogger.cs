/*
 * Adapts the Sytazo.Udi logger interface to AutoUpdaterLogger and prefixes each message with
 * "[UDIClient]" so that client output can be told apart. The UdiLogContext argument is ignored in
 * every overload.
 */
using System;
using Sytazo.AutoUpdater.Log;
using Sytazo.Udi;

namespace Sytazo.AutoUpdater.Udi;

public class UdiClientLogger : Sytazo.Udi.ILogger
{
    public void Error(string message, Exception exception = null)
    {
        AutoUpdaterLogger.Error($"[UDIClient] {message}", exception);
    }

    public void Info(UdiLogContext logContext, string message, Exception exception = null)
    {
        // The exception is dropped here, since AutoUpdaterLogger.Info accepts only a message.
        AutoUpdaterLogger.Info($"[UDIClient] {message}");
    }

    public void Warn(UdiLogContext logContext, string message, Exception exception = null)
    {
        AutoUpdaterLogger.Warn($"[UDIClient] {message}", exception);
    }

    public void Error(UdiLogContext logContext, string message, Exception exception = null)
    {
        AutoUpdaterLogger.Error($"[UDIClient] {message}", exception);
    }
}
