/*
 * Buffers events in a static list until Inject supplies the real reporting delegate, then replays
 * the buffer through it; events reported after that go straight to the delegate. Locker guards the
 * switch between buffering and direct reporting. Events are dropped without buffering when the
 * edition's user-experience-plan switch is on and the plan is not enabled.
 */
using JalviRa.UI.Settings.Abroad;
using Sytazo.Net.WebServices.EventReport.Models;

namespace JalviRa.Apis.Services.Foundation.FridayConfig;

/// <summary>
/// 因为业务逻辑为在启动最开始上报的事件不会及时上报，所以需要先缓存起来，等到启动完成后再上报
/// 提供上报方法 <see cref="ReportEvent"/>，此方法会在 <see cref="Inject"/> 方法之前缓存上报信息，排在 <see cref="Inject"/> 方法之后可直接上报
/// </summary>
public static class EventReportAction
{
    private static readonly List<(string eventId, IDictionary<string, object?> parameters)>
        EventBeforeInjectList = new();

    private static readonly object Locker = new();

    private static Action<string, IDictionary<string, object?>>? _reportEvent;

    /// <summary>
    /// 注入实际执行上报方法
    /// </summary>
    /// <param name="reportEvent">真实的上报工具</param>
    public static void Inject(Action<string, IDictionary<string, object?>> reportEvent)
    {
        ArgumentNullException.ThrowIfNull(reportEvent);

        lock (Locker)
        {
            // Once the delegate is set, ReportEvent stops adding to the list, so the replay below
            // sees only events buffered before this point.
            _reportEvent = reportEvent;
        }

        // 为了避免循环中加锁
        foreach (var (eventId, parameters) in EventBeforeInjectList)
        {
            // Events replay in the order they were buffered. A second Inject replaces the delegate
            // and finds the list already empty.
            _reportEvent?.Invoke(eventId, parameters);
        }

        EventBeforeInjectList.Clear();
    }

    /// <summary>
    /// 上报事件
    /// </summary>
    /// <param name="eventId">事件名</param>
    /// <param name="parameters">事件的相关参数</param>
    public static void ReportEvent(string eventId, EventParamDictionary? parameters = null)
    {
        // A null argument becomes an empty dictionary, so the delegate never receives null.
        parameters ??= new();

        if (ClientEdition.Current.FeatureSwitches.UserExperiencePlanEnabled && !UserExperiencePlanHelper.IsEnabled)
        {
            return;
        }

        // 如果已经注入上报策略则直接上报
        // 在未注入真实的上报策略时，先将要上报的事件缓存到 list 中
        lock (Locker)
        {
            if (_reportEvent == null)
            {
                EventBeforeInjectList.Add((eventId, parameters));
            }
            else
            {
                _reportEvent(eventId, parameters);
            }
        }
    }
}
