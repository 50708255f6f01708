// Replacement of dotnetCampus.Threading (Reentrancy): the base of the tasks that decide what happens when they are
// invoked again before an earlier run has finished.
namespace dotnetCampus.Threading.Reentrancy;

/// <summary>
/// An asynchronous task that may be invoked again while it runs.
/// </summary>
public abstract class ReentrancyTask<TParameter, TReturn>
{
    /// <summary>
    /// Invokes the task with <paramref name="parameter"/>; the subclass decides when it runs and which result the caller gets.
    /// </summary>
    public abstract Task<TReturn> InvokeAsync(TParameter parameter);
}
