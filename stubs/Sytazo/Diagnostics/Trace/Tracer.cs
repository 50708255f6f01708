// Replacement of Sytazo.Diagnostics.Trace: named tracers that write through DotNetCampus.Logging.
using DotNetCampus.Logging;

namespace Sytazo.Diagnostics.Trace;

public static class Tracer
{
    /// <summary>
    /// A tracer whose lines start with "[<paramref name="name"/>]".
    /// </summary>
    public static LogTracer BuildLogTracer(string name) => new(name);
}

/// <summary>
/// Writes the lines of one operation to the log, each prefixed with its name.
/// </summary>
public sealed class LogTracer(string name)
{
    public void Debug(string message) => Log.Debug($"[{name}] {message}");

    public void Info(string message) => Log.Info($"[{name}] {message}");

    public void Warning(Exception exception) => Log.Warn($"[{name}] {exception.Message}", exception);
}
