// Replacement of Sytazo.Udi (the client of the board's local UDI device daemon): the logger interface that 001 and
// 002 implement (UdiClientLogger) and its context type.
namespace Sytazo.Udi;

/// <summary>
/// Receives the client's log lines.
/// </summary>
public interface ILogger
{
    void Info(UdiLogContext logContext, string message, Exception? exception = null);

    void Warn(UdiLogContext logContext, string message, Exception? exception = null);

    void Error(UdiLogContext logContext, string message, Exception? exception = null);
}

/// <summary>
/// Where a log line comes from; the callers only pass it on.
/// </summary>
public class UdiLogContext
{
}
