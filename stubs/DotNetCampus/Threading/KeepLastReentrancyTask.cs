// Replacement of dotnetCampus.Threading (Reentrancy): runs one call at a time; calls that come while it runs wait, and
// only the last of them runs next.
namespace dotnetCampus.Threading.Reentrancy;

/// <summary>
/// Runs the task at once when it is idle. Calls made while it runs are not queued one by one: only the last one's
/// parameter runs once the current run has finished, and every caller that waited gets the result of that run.
/// </summary>
public class KeepLastReentrancyTask<TParameter, TReturn> : ReentrancyTask<TParameter, TReturn>
{
    private readonly object _locker = new();
    private readonly Func<TParameter, Task<TReturn>> _task;
    private readonly bool _configureAwait;
    private bool _isRunning;
    private TaskCompletionSource<TReturn>? _next;
    private TParameter _nextParameter = default!;

    /// <param name="task">The work to run.</param>
    /// <param name="configureAwait">Passed to ConfigureAwait when the run is awaited: true continues (and starts the
    /// next run) on the context the run was started on.</param>
    public KeepLastReentrancyTask(Func<TParameter, Task<TReturn>> task, bool configureAwait)
    {
        _task = task;
        _configureAwait = configureAwait;
    }

    public override Task<TReturn> InvokeAsync(TParameter parameter)
    {
        lock (_locker)
        {
            if (_isRunning)
            {
                _nextParameter = parameter;
                _next ??= new TaskCompletionSource<TReturn>(TaskCreationOptions.RunContinuationsAsynchronously);
                return _next.Task;
            }

            _isRunning = true;
        }

        return RunAsync(parameter);
    }

    private async Task<TReturn> RunAsync(TParameter parameter)
    {
        try
        {
            return await _task(parameter).ConfigureAwait(_configureAwait);
        }
        finally
        {
            TaskCompletionSource<TReturn>? next;
            TParameter nextParameter;
            lock (_locker)
            {
                next = _next;
                nextParameter = _nextParameter;
                _next = null;
                _nextParameter = default!;
                _isRunning = next is not null;
            }

            if (next is not null)
            {
                _ = RunNextAsync(next, nextParameter);
            }
        }
    }

    private async Task RunNextAsync(TaskCompletionSource<TReturn> next, TParameter parameter)
    {
        try
        {
            next.SetResult(await RunAsync(parameter).ConfigureAwait(false));
        }
        catch (Exception ex)
        {
            next.SetException(ex);
        }
    }
}
