/*
 * Wraps an async function as a command that reports its result or its error, and a handled error
 * yields default. The object-parameter Execute ignores its parameter and is async void, so the
 * caller cannot await it.
 */
using System;
using System.Threading.Tasks;

namespace JalviRa.Framework.Input.Commands;

public sealed class AsyncResultCommand<TResult>(Func<Task<TResult>> asyncAction)
    : CanExecuteObservableCommand<AsyncResultCommand<TResult>, TResult>
{
    public async Task<TResult> ExecuteAsync()
    {
        try
        {
            var result = await asyncAction();
            ReportCompleted(result);
            return result;
        }
        catch (Exception e)
        {
            if (!ReportError(e))
            {
                throw;
            }
            return default!;
        }
    }

    public override async void Execute(object? parameter)
    {
        await ExecuteAsync();
    }
}
