using System;
using System.Threading.Tasks;

namespace JalviRa.Framework.Input.Commands;

public sealed class AsyncCommand(Func<Task> asyncAction)
    : CanExecuteObservableCommand<AsyncCommand>
{
    /// <summary>
    /// Completion is reported only after the task finishes without faulting.
    /// </summary>
    public async Task ExecuteAsync()
    {
        try
        {
            await asyncAction();
            ReportCompleted();
        }
        catch (Exception e)
        {
            if (!ReportError(e))
            {
                throw;
            }
        }
    }

    /// <summary>
    /// This is async void, so an unhandled error is raised on the synchronization context instead
    /// of reaching the caller. The parameter is ignored.
    /// </summary>
    public override async void Execute(object? parameter)
    {
        await ExecuteAsync();
    }
}

/// <summary>
/// Same as <see cref="AsyncCommand"/>, but passes the command parameter to the function.
/// </summary>
public sealed class AsyncCommand<T>(Func<T, Task> asyncAction)
    : CanExecuteObservableCommand<AsyncCommand<T>>
{
    public async Task ExecuteAsync(T parameter)
    {
        try
        {
            await asyncAction(parameter);
            ReportCompleted();
        }
        catch (Exception e)
        {
            if (!ReportError(e))
            {
                throw;
            }
        }
    }

    /// <summary>
    /// This is async void, like <see cref="AsyncCommand.Execute(object?)"/>.
    /// </summary>
    public async void Execute(T parameter)
    {
        await ExecuteAsync(parameter);
    }

    /// <summary>
    /// A parameter of another type throws InvalidCastException.
    /// </summary>
    public override void Execute(object? parameter)
    {
        Execute((T)parameter!);
    }
}
