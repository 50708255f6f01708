using System;
using System.Threading.Tasks;
using DotNetCampus.Logging;

namespace JalviRa.UI.Settings.ViewModels;

/// <summary>
/// Continuation helpers beside <see cref="JalviRa.Utils.TaskExtension"/>. Exceptions surface in the
/// returned task, which callers may not observe.
/// </summary>
internal static class NotifyTaskCompletion
{
    /// <summary>
    /// Runs the next asynchronous step only after the first one finishes, for example a delay
    /// followed by a request.
    /// </summary>
    public static async Task<TTarget> Then<TTarget>(this Task task, Func<Task<TTarget>> action)
    {
        await task;
        return await action();
    }

    /// <summary>
    /// 不等待任务，只把它的异常写入日志
    /// </summary>
    public static void ListenErrors(this Task task)
    {
        task.ContinueWith(t => Log.Error("[NotifyTaskCompletion] 后台任务失败", t.Exception), TaskContinuationOptions.OnlyOnFaulted);
    }
}
