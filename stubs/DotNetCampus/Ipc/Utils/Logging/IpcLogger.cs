// Replacement of dotnetCampus.Ipc: the IPC logger (IpcLogger, LogLevel) that providers write through.
namespace dotnetCampus.Ipc.Utils.Logging;

/// <summary>
/// Log levels, ordered from the most detailed to none.
/// </summary>
public enum LogLevel
{
    Trace,
    Debug,
    Information,
    Warning,
    Error,
    Critical,
    None,
}

/// <summary>
/// The logger of one IPC provider. Entries below <see cref="MinLogLevel"/> are dropped before they reach
/// <see cref="Log{TState}"/>; the base implementation writes the rest to the standard output.
/// </summary>
public class IpcLogger
{
    public IpcLogger(string name)
    {
        Name = name;
    }

    /// <summary>
    /// The name given by <see cref="Context.IpcConfiguration.IpcLoggerProvider"/>, the provider's pipe name in it.
    /// </summary>
    public string Name { get; }

    public LogLevel MinLogLevel { get; set; } = LogLevel.Information;

    protected virtual void Log<TState>(LogLevel logLevel, TState state, Exception? exception,
        Func<TState, Exception?, string> formatter)
    {
        Console.WriteLine($"[{Name}] [{logLevel}] {formatter(state, exception)}");
    }

    internal void Write(LogLevel logLevel, string message, Exception? exception = null)
    {
        if (logLevel < MinLogLevel)
        {
            return;
        }
        Log(logLevel, message, exception, static (m, e) => e is null ? m : $"{m} {e}");
    }
}
