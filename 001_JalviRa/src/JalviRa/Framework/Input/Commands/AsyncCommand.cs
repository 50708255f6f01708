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
