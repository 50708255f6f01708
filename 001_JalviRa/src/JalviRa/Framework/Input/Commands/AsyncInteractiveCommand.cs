/*
 * Async commands that run an action against an interaction object, with an optional parameter in
 * the second form. ProvideInteraction must be called before Execute, or Execute throws
 * InvalidOperationException, and it returns the command so the calls can be chained. Success goes
 * to ReportCompleted, and a failure is rethrown unless ReportError returns true.
 */
using System;
using System.Threading.Tasks;

namespace JalviRa.Framework.Input.Commands;

public class AsyncInteractiveCommand<TInteraction>(
    Func<TInteraction, Task> action
)
    : CanExecuteObservableCommand<AsyncInteractiveCommand<TInteraction>>
    where TInteraction : InteractiveCommandInteraction
{
    /// <summary>
    /// Because this is async void, callers cannot await it, so the outcome is seen only through the
    /// reporting calls or a thrown exception.
    /// </summary>
    public async void Execute()
    {
        // ReSharper disable once ConditionIsAlwaysTrueOrFalseAccordingToNullableAPIContract
        if (_interaction is null)
        {
            throw new InvalidOperationException(
                $"The interaction must be provided before executing the command.");
        }
        try
        {
            await action(_interaction!);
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

    public override void Execute(object? parameter)
    {
        Execute();
    }

    public AsyncInteractiveCommand<TInteraction> ProvideInteraction(TInteraction interaction)
    {
        _interaction = interaction;
        return this;
    }

    /// <summary>
    /// Set by ProvideInteraction and used by every later Execute until it is replaced.
    /// </summary>
    private TInteraction? _interaction;
}

public class AsyncInteractiveCommand<TInteraction, TParameter>(
    Func<TInteraction, TParameter, Task> action
)
    : CanExecuteObservableCommand<AsyncInteractiveCommand<TInteraction>>
    where TInteraction : InteractiveCommandInteraction
{
    public async void Execute(TParameter parameter)
    {
        // ReSharper disable once ConditionIsAlwaysTrueOrFalseAccordingToNullableAPIContract
        if (_interaction is null)
        {
            throw new InvalidOperationException(
                $"The interaction must be provided before executing the command.");
        }
        try
        {
            await action(_interaction!, parameter);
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

    public override void Execute(object? parameter)
    {
        // The TParameter pattern never matches null, so null is handled by the next two cases: it
        // is rejected for value types (int gives ArgumentException) and passed on as default for
        // reference types (string gives null).
        switch (parameter)
        {
            case TParameter value:
                Execute(value);
                break;
            case null when typeof(TParameter).IsValueType:
                throw new ArgumentException($"The command expects a value type {typeof(TParameter)}, but null was actually passed in.");
            case null:
                Execute(default!);
                break;
            // Any other type is rejected, for example a long when TParameter is int.
            default:
                throw new ArgumentException(
                    $"The parameter type does not match, expected type is {typeof(TParameter)}, actual type is {parameter.GetType()}.");
        }
    }

    public AsyncInteractiveCommand<TInteraction, TParameter> ProvideInteraction(TInteraction interaction)
    {
        _interaction = interaction;
        return this;
    }

    private TInteraction? _interaction;
}
