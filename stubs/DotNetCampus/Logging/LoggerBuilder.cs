// Replacement of DotNetCampus.Logging: builds a logger that filters by level and writes to every writer added.
namespace DotNetCampus.Logging;

/// <summary>
/// Builds the logger for <see cref="Log.Current"/>: the minimum level and the writers.
/// </summary>
public class LoggerBuilder
{
    private readonly List<ILogger> _writers = [];
    private LogLevel _level = LogLevel.Information;

    /// <summary>
    /// Entries below <paramref name="level"/> are dropped.
    /// </summary>
    public LoggerBuilder WithLevel(LogLevel level)
    {
        _level = level;
        return this;
    }

    /// <summary>
    /// Every entry at or above the level is also written to <paramref name="writer"/>.
    /// </summary>
    public LoggerBuilder AddWriter(ILogger writer)
    {
        _writers.Add(writer);
        return this;
    }

    /// <summary>
    /// Creates the logger from the level and the writers added so far.
    /// </summary>
    public ILogger Build() => new CompositeLogger(_level, [.. _writers]);

    private sealed class CompositeLogger(LogLevel level, ILogger[] writers) : ILogger
    {
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception,
            Func<TState, Exception?, string> formatter)
        {
            if (logLevel < level)
            {
                return;
            }

            foreach (var writer in writers)
            {
                writer.Log(logLevel, eventId, state, exception, formatter);
            }
        }
    }
}
