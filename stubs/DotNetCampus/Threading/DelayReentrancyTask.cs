// Replacement of dotnetCampus.Threading (Reentrancy): gathers the calls made within a delay into one run.
namespace dotnetCampus.Threading.Reentrancy;

/// <summary>
/// The first call starts the delay; calls made before it ends replace the parameter. When the delay ends, the task
/// runs once with the last parameter, on the context of the first call, and every caller of that round gets its result.
/// </summary>
public class DelayReentrancyTask<TParameter, TReturn> : ReentrancyTask<TParameter, TReturn>
{
    private readonly object _locker = new();
    private readonly Func<TParameter, Task<TReturn>> _task;
    private readonly TimeSpan _delay;
    private TaskCompletionSource<TReturn>? _pending;
    private TParameter _lastParameter = default!;

    public DelayReentrancyTask(Func<TParameter, Task<TReturn>> task, TimeSpan delay)
    {
        _task = task;
        _delay = delay;
    }

    public override Task<TReturn> InvokeAsync(TParameter parameter)
    {
        lock (_locker)
        {
            _lastParameter = parameter;
            if (_pending is { } pending)
            {
                return pending.Task;
            }

            _pending = pending = new TaskCompletionSource<TReturn>(TaskCreationOptions.RunContinuationsAsynchronously);
            _ = RunAfterDelayAsync(pending);
            return pending.Task;
        }
    }

    private async Task RunAfterDelayAsync(TaskCompletionSource<TReturn> pending)
    {
        try
        {
            await Task.Delay(_delay);
            TParameter parameter;
            lock (_locker)
            {
                parameter = _lastParameter;
                _lastParameter = default!;
                _pending = null;
            }

            pending.SetResult(await _task(parameter));
        }
        catch (Exception ex)
        {
            pending.SetException(ex);
        }
    }
}
