// Replacement of DotNetCampus.Logging: the static Log that the code calls. Until a logger is set (MainAppHost builds one),
// the first entries are kept in memory and written to the logger once it is set.
namespace DotNetCampus.Logging;

/// <summary>
/// Writes log entries through <see cref="Current"/>.
/// </summary>
public static class Log
{
    private static ILogger _current = new CachingLogger();

    /// <summary>
    /// The logger that every entry goes to. Setting it writes the entries kept since the start to the new logger.
    /// </summary>
    public static ILogger Current
    {
        get => _current;
        set
        {
            var old = Interlocked.Exchange(ref _current, value);
            (old as CachingLogger)?.WriteTo(value);
        }
    }

    public static void Trace(string message) => Write(LogLevel.Trace, message, null);

    public static void Debug(string message) => Write(LogLevel.Debug, message, null);

    public static void Info(string message) => Write(LogLevel.Information, message, null);

    public static void Warn(string message, Exception? exception = null) => Write(LogLevel.Warning, message, exception);

    public static void Error(string message, Exception? exception = null) => Write(LogLevel.Error, message, exception);

    private static void Write(LogLevel level, string message, Exception? exception)
        => Current.Log(level, default, message, exception, static (s, _) => s);

    /// <summary>
    /// Keeps the first entries written before a logger is set.
    /// </summary>
    private sealed class CachingLogger : ILogger
    {
        private const int Capacity = 1000;
        private readonly List<(LogLevel Level, string Message, Exception? Exception)> _entries = [];

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception,
            Func<TState, Exception?, string> formatter)
        {
            lock (_entries)
            {
                if (_entries.Count < Capacity)
                {
                    _entries.Add((logLevel, formatter(state, exception), exception));
                }
            }
        }

        public void WriteTo(ILogger logger)
        {
            lock (_entries)
            {
                foreach (var (level, message, exception) in _entries)
                {
                    logger.Log(level, default, message, exception, static (s, _) => s);
                }
                _entries.Clear();
            }
        }
    }
}
