/*
 * Adapts an event reporter to the app's info collection interface. Every report call is passed
 * straight to the wrapped reporter: the plain methods leave delivery timing to the reporter, while
 * the Immediately variants ask it to send at once. Construction also schedules a single flush of
 * the reporter's cached data twenty seconds later, without waiting for it.
 */
using Sytazo.Net.WebServices.EventReport;

namespace JalviRa.Apis.Services.Foundation.FridayConfig;

/// <summary>
/// <inheritdoc/>
/// </summary>
internal class InfoCollection : JalviRa.Framework.Foundation.IInfoCollection, IEventReporter
{
    private readonly EventReporter _eventReporter;


    /// <summary>
    /// The delayed flush is started but not awaited, so the constructor returns at once.
    /// </summary>
    public InfoCollection(EventReporter eventReporter)
    {
        _eventReporter = eventReporter;

        // 上报服务在20s之后上报
        Task.Delay(TimeSpan.FromSeconds(20))
            .ContinueWith(_ => _eventReporter.FlushCacheDataAsync())
            .ConfigureAwait(false);
    }


    /// <summary>
    /// Forwards to the reporter so pending events are cached, and completes when the reporter's own
    /// caching does.
    /// </summary>
    public async ValueTask CacheDataAsync()
    {
        await _eventReporter.CacheDataAsync();
    }

    public void FeedBack(string title, string content, string phone, IList<string> attachments, Action<bool> sentAction)
    {
    }

    public void ReportEvent(string eventId)
    {
        _eventReporter.ReportEvent(eventId);
    }

    public void ReportEvent<T>(string eventId, T eventValue) where T : struct
    {
        _eventReporter.ReportEvent(eventId, eventValue);
    }

    public void ReportEvent(string eventId, string eventValue)
    {
        _eventReporter.ReportEvent(eventId, eventValue);
    }

    public void ReportEvent(string eventId, IDictionary<string, object> eventParams)
    {
        _eventReporter.ReportEvent(eventId, eventParams);
    }

    public void ReportEventImmediately(string eventId)
    {
        _eventReporter.ReportEventImmediately(eventId);
    }

    public void ReportEventImmediately<T>(string eventId, T eventValue) where T : struct
    {
        _eventReporter.ReportEventImmediately(eventId, eventValue);
    }

    public void ReportEventImmediately(string eventId, string eventValue)
    {
        _eventReporter.ReportEventImmediately(eventId, eventValue);
    }

    public void ReportEventImmediately(string eventId, IDictionary<string, object> eventParams)
    {
        _eventReporter.ReportEventImmediately(eventId, eventParams);
    }
}
