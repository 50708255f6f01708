// Replacement of Sytazo.Udi (the client of the board's local UDI device daemon): the server-sent-event stream that
// carries the daemon's pushes and service requests, reopened while it is wanted.
using System.Net.ServerSentEvents;

namespace Sytazo.Udi;

/// <summary>
/// Reads one server-sent-event stream from the daemon until <see cref="Stop"/>, reopening it a second after it ends or
/// can't be opened (the daemon may start after the program).
/// </summary>
internal sealed class UdiEventStream
{
    private readonly CancellationTokenSource _stop = new();
    private volatile TaskCompletionSource _wake = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private volatile TaskCompletionSource<bool> _open = new(TaskCreationOptions.RunContinuationsAsynchronously);

    public UdiEventStream(HttpClient http, string path, Action<SseItem<string>> onEvent)
    {
        // On the thread pool: a stream opened from a UI thread would otherwise go on only while that thread's
        // dispatcher runs.
        _ = Task.Run(() => RunAsync(http, path, onEvent));
    }

    public void Stop() => _stop.Cancel();

    /// <summary>
    /// Waits until the stream is open, or until the attempt to open it now has failed.
    /// </summary>
    public async Task WaitOpenAsync()
    {
        var open = _open;
        if (!open.Task.IsCompleted)
        {
            _wake.TrySetResult();
            await open.Task;
        }
    }

    private async Task RunAsync(HttpClient http, string path, Action<SseItem<string>> onEvent)
    {
        while (!_stop.IsCancellationRequested)
        {
            var open = _open;
            try
            {
                using var response = await http.GetAsync(path, HttpCompletionOption.ResponseHeadersRead, _stop.Token);
                response.EnsureSuccessStatusCode();
                await using var stream = await response.Content.ReadAsStreamAsync(_stop.Token);
                open.TrySetResult(true);
                await foreach (var item in SseParser.Create(stream).EnumerateAsync(_stop.Token))
                {
                    onEvent(item);
                }
            }
            catch (Exception)
            {
                // Refused, closed or stopped: opened again below unless stopped.
            }
            _wake = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            _open = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            open.TrySetResult(false);
            await Task.WhenAny(_wake.Task, Task.Delay(TimeSpan.FromSeconds(1), _stop.Token));
        }
        _open.TrySetResult(false);
    }
}
