// Replacement of DotNetCampus.Logging.Writers: a writer of log lines to a text writer (the console or a file), from a
// queue on its own thread.
using System.Collections.Concurrent;

namespace DotNetCampus.Logging.Writers;

/// <summary>
/// How a writer puts its lines out.
/// </summary>
public enum LogWritingThreadMode
{
    /// <summary>
    /// Callers queue lines; one thread of the writer writes them, and the queue is written out when the process exits.
    /// </summary>
    ProducerConsumer,
}

/// <summary>
/// Writes each entry as a line "[time][LEVEL] message", followed by the exception if there is one.
/// </summary>
public sealed class TextWriterLogger : ILogger
{
    private readonly TextWriter _writer;
    private readonly BlockingCollection<string> _queue = [];

    public TextWriterLogger(TextWriter writer, LogWritingThreadMode threadMode)
    {
        _writer = writer;
        var thread = new Thread(WriteQueuedLines) { IsBackground = true, Name = "LogWriter" };
        thread.Start();
        AppDomain.CurrentDomain.ProcessExit += (_, _) =>
        {
            _queue.CompleteAdding();
            thread.Join(TimeSpan.FromSeconds(2));
        };
    }

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception,
        Func<TState, Exception?, string> formatter)
    {
        var line = $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}][{LevelName(logLevel)}] {formatter(state, exception)}";
        if (exception is not null)
        {
            line += Environment.NewLine + exception;
        }

        if (!_queue.IsAddingCompleted)
        {
            try
            {
                _queue.Add(line);
            }
            catch (InvalidOperationException)
            {
                // The process is exiting and the queue was closed in between.
            }
        }
    }

    private void WriteQueuedLines()
    {
        foreach (var line in _queue.GetConsumingEnumerable())
        {
            WriteLine(line, _queue.Count is 0);
        }
    }

    private void WriteLine(string line, bool flush)
    {
        try
        {
            _writer.WriteLine(line);
            if (flush)
            {
                _writer.Flush();
            }
        }
        catch (IOException)
        {
            // A full disk or a closed console must not stop the program.
        }
    }

    private static string LevelName(LogLevel level) => level switch
    {
        LogLevel.Trace => "TRACE",
        LogLevel.Debug => "DEBUG",
        LogLevel.Information => "INFO",
        LogLevel.Warning => "WARN",
        _ => "ERROR",
    };
}
