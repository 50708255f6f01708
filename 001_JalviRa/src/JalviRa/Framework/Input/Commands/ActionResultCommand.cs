/*
 * Wraps a synchronous function as a command: Execute returns and reports the result, returns
 * default when ReportError handles a failure, and rethrows otherwise; the object overload ignores
 * its parameter.
 */
using System;

namespace JalviRa.Framework.Input.Commands;

public sealed class ActionResultCommand<TResult>(Func<TResult> action)
    : CanExecuteObservableCommand<ActionResultCommand<TResult>, TResult>
{
    public TResult Execute()
    {
        try
        {
            var result = action();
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

    public override void Execute(object? parameter)
    {
        Execute();
    }
}
