using System;
using System.Threading.Tasks;

namespace JalviRa.UI.Settings.ViewModels;

/// <summary>
/// Continuation helpers that await a task and then pass its result on. Exceptions surface in the
/// returned task, which callers may not observe.
/// </summary>
internal static class NotifyTaskCompletion
{
    public static async Task Then<TSource>(this Task<TSource> task, Action<TSource> action)
    {
        var source = await task;
        action(source);
    }

    public static async Task<TTarget> Then<TSource, TTarget>(this Task<TSource> task, Func<TSource, TTarget> action)
    {
        var source = await task;
        return action(source);
    }

    /// <summary>
    /// Runs the next asynchronous step only after the first one finishes, for example a delay
    /// followed by a request.
    /// </summary>
    public static async Task<TTarget> Then<TTarget>(this Task task, Func<Task<TTarget>> action)
    {
        await task;
        return await action();
    }
}
