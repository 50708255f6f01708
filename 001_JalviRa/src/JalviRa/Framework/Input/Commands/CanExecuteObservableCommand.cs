using System;

namespace JalviRa.Framework.Input.Commands;

/// <summary>
/// 可观察执行结果的命令基类：派生类在执行完成后调用 <see cref="ReportCompleted"/>，出错时调用
/// <see cref="ReportError"/>，观察者据此得知命令的完成与失败。
/// </summary>
/// <typeparam name="TCommand">派生的命令类型。</typeparam>
public abstract class CanExecuteObservableCommand<TCommand> : CanExecuteCommand
{
    /// <summary>
    /// 命令执行完成时发生。
    /// </summary>
    public event Action? Completed;

    /// <summary>
    /// 命令执行出错时发生；任一处理器返回 true 即表示错误已被处理，不再抛出。
    /// </summary>
    public event Func<Exception, bool>? Failed;

    protected void ReportCompleted() => Completed?.Invoke();

    /// <summary>
    /// Asks every error observer; returns true when at least one handled the error.
    /// </summary>
    protected bool ReportError(Exception exception) => ErrorObservers.Report(Failed, exception);
}

/// <summary>
/// 可观察执行结果的命令基类，完成时带有结果。
/// </summary>
/// <typeparam name="TCommand">派生的命令类型。</typeparam>
/// <typeparam name="TResult">命令执行的结果类型。</typeparam>
public abstract class CanExecuteObservableCommand<TCommand, TResult> : CanExecuteCommand
{
    /// <summary>
    /// 命令执行完成时发生，参数为执行结果。
    /// </summary>
    public event Action<TResult>? Completed;

    /// <inheritdoc cref="CanExecuteObservableCommand{TCommand}.Failed"/>
    public event Func<Exception, bool>? Failed;

    protected void ReportCompleted(TResult result) => Completed?.Invoke(result);

    /// <inheritdoc cref="CanExecuteObservableCommand{TCommand}.ReportError"/>
    protected bool ReportError(Exception exception) => ErrorObservers.Report(Failed, exception);
}

file static class ErrorObservers
{
    /// <summary>
    /// Every observer is asked, even after one has handled the error.
    /// </summary>
    public static bool Report(Func<Exception, bool>? observers, Exception exception)
    {
        var handled = false;
        foreach (var observer in observers?.GetInvocationList() ?? [])
        {
            handled |= ((Func<Exception, bool>)observer)(exception);
        }
        return handled;
    }
}
