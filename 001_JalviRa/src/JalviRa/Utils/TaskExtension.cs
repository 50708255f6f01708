/*
 * Helpers for tasks: a timeout wrapper, continuations that pass a task's result on to a delegate,
 * handlers that turn a fault into a callback with an optional fallback value, and a way to mark a
 * fault as observed.
 */
namespace JalviRa.Utils;

public static class TaskExtension
{
    public static async Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, TimeSpan timeout)
    {
        var timeoutCancellationTokenSource = new CancellationTokenSource();

        try
        {
            // A task built with its constructor and never started would always lose the race to
            // the delay, so it is started here.
            if (task.Status == TaskStatus.Created)
            {
                task.Start();
            }

            var completedTask = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token));
            if (completedTask == task)
            {
                // Cancelling the delay releases its timer once the task has won the race; await
                // task then rethrows any fault of the task.
                _ = timeoutCancellationTokenSource.CancelAsync();
                return await task; // Task completed within timeout
            }

            // On timeout the original task is not cancelled and keeps running.
            throw new TimeoutException("The operation has timed out.");
        }
        finally
        {
            timeoutCancellationTokenSource.Dispose();
        }
    }

    public static async Task<TResult> Then<TSource, TResult>(this Task<TSource> task, Func<TSource, TResult> func)
    {
        ArgumentNullException.ThrowIfNull(task);
        ArgumentNullException.ThrowIfNull(func);

        var r = await task;
        return func(r);
    }

    public static async Task Then<TSource>(this Task<TSource> task, Action<TSource> func)
    {
        ArgumentNullException.ThrowIfNull(task);
        ArgumentNullException.ThrowIfNull(func);

        var r = await task;
        func(r);
    }

    public static async Task<TResult> Then<TResult>(this Task task, Func<TResult> func)
    {
        ArgumentNullException.ThrowIfNull(task);
        ArgumentNullException.ThrowIfNull(func);

        await task;
        return func();
    }

    public static async Task Then(this Task task, Action func)
    {
        ArgumentNullException.ThrowIfNull(task);
        ArgumentNullException.ThrowIfNull(func);

        await task;
        func();
    }

    public static async Task<T> Catch<T>(this Task<T> task, Action<Exception> onError, T defaultValue)
    {
        try
        {
            return await task;
        }
        catch (Exception e)
        {
            // Cancellation also reaches this handler, because awaiting a canceled task throws
            // TaskCanceledException.
            onError(e);
            return defaultValue;
        }
    }

    public static async Task Catch(this Task task, Action<Exception> onError)
    {
        try
        {
            await task;
        }
        catch (Exception e)
        {
            onError(e);
        }
    }

    public static void IgnoreExceptions(this Task task)
    {
        task.ContinueWith(t =>
        {
            if (t.IsFaulted)
            {
                // Reading Exception marks the fault as observed, so
                // TaskScheduler.UnobservedTaskException is not raised for it.
                _ = t.Exception;
            }
        });
    }
}
