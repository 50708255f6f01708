// Replacement of DotNetCampus.Logging: the log levels, the event id and the logger contract that Log writes through.
namespace DotNetCampus.Logging;

/// <summary>
/// The importance of a log entry, from the least to the most important.
/// </summary>
public enum LogLevel
{
    Trace,
    Debug,
    Information,
    Warning,
    Error,
}

/// <summary>
/// Identifies a kind of log entry; callers pass <see langword="default"/>.
/// </summary>
public readonly record struct EventId(int Id, string? Name = null);

/// <summary>
/// Writes log entries.
/// </summary>
public interface ILogger
{
    /// <summary>
    /// Writes one entry; <paramref name="formatter"/> turns the state and exception into the message.
    /// </summary>
    void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception,
        Func<TState, Exception?, string> formatter);
}
