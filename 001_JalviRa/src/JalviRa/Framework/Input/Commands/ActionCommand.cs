using System;

namespace JalviRa.Framework.Input.Commands;

/// <summary>
/// Runs a synchronous action and reports completion or failure to observers.
/// </summary>
public sealed class ActionCommand(Action action)
    : CanExecuteObservableCommand<ActionCommand>
{
    public void Execute()
    {
        try
        {
            action();
            // This is inside the try, so an exception from completion reporting also goes to
            // ReportError.
            ReportCompleted();
        }
        catch (Exception e)
        {
            // An error that is not handled is rethrown with its original stack.
            if (!ReportError(e))
            {
                throw;
            }
        }
    }

    public override void Execute(object? parameter)
    {
        Execute();
    }
}

/// <summary>
/// Same as <see cref="ActionCommand"/>, but passes the command parameter to the action.
/// </summary>
public sealed class ActionCommand<T>(Action<T> action)
    : CanExecuteObservableCommand<ActionCommand<T>>
{
    public void Execute(T parameter)
    {
        try
        {
            action(parameter);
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
    /// A parameter of another type throws InvalidCastException.
    /// </summary>
    public override void Execute(object? parameter)
    {
        Execute((T)parameter!);
    }
}
