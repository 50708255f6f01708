// Replacement of Sytazo.Net.WebServices.EventReport (the maker's "Friday" event-report client): events with the common
// properties are posted in batches to the report URL as {"appId","events":[{"id","time","properties"}]}; what could not be
// sent is cached in a file and sent again by FlushCacheDataAsync.
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sytazo.Net.WebServices.EventReport;

/// <summary>
/// Reports events.
/// </summary>
public interface IEventReporter
{
    void ReportEvent(string eventId);

    void ReportEvent(string eventId, string eventValue);

    void ReportEvent<T>(string eventId, T eventValue) where T : struct;

    void ReportEvent(string eventId, IDictionary<string, object> eventParams);

    void ReportEventImmediately(string eventId);

    void ReportEventImmediately(string eventId, string eventValue);

    void ReportEventImmediately<T>(string eventId, T eventValue) where T : struct;

    void ReportEventImmediately(string eventId, IDictionary<string, object> eventParams);
}

/// <summary>
/// Gives the properties that every event carries.
/// </summary>
public interface IEventCommonPropertiesProvider
{
    IDictionary<string, object?> BuildCommonProperties();

    /// <summary>
    /// The last look at the common properties before they are written as JSON.
    /// </summary>
    IDictionary<string, object?> FilterCommonProperties(IDictionary<string, object?> commonProperties);
}

/// <summary>
/// Posts events to <c>url</c> under <c>fridayAppId</c>. ReportEvent queues an event and the queue is posted every
/// <see cref="BatchInterval"/>; ReportEventImmediately posts at once. Events that fail to post go to the cache file
/// (<c>%LocalAppData%/Sytazo/EventReport/{fridayAppId}.json</c>).
/// </summary>
public class EventReporter : IEventReporter
{
    /// <summary>
    /// The property that carries the value of ReportEvent(eventId, eventValue).
    /// </summary>
    private const string EventValueKey = "event_value";

    private static readonly TimeSpan BatchInterval = TimeSpan.FromSeconds(30);

    private readonly string _url;
    private readonly string _fridayAppId;
    private readonly IEventCommonPropertiesProvider _commonPropertiesProvider;
    private readonly string _cacheFile;
    private readonly List<JObject> _pending = [];
    private readonly SemaphoreSlim _cacheLock = new(1, 1);
    private readonly Timer _timer;

    public EventReporter(string url, string fridayAppId, IEventCommonPropertiesProvider commonPropertiesProvider)
    {
        _url = url;
        _fridayAppId = fridayAppId;
        _commonPropertiesProvider = commonPropertiesProvider;
        _cacheFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Sytazo", "EventReport", $"{fridayAppId}.json");
        _timer = new Timer(_ => _ = PostPendingAsync(), null, BatchInterval, BatchInterval);
    }

    public virtual void ReportEvent(string eventId) => Enqueue(eventId, null);

    public virtual void ReportEvent(string eventId, string eventValue) => Enqueue(eventId, Value(eventValue));

    public virtual void ReportEvent<T>(string eventId, T eventValue) where T : struct => Enqueue(eventId, Value(eventValue));

    public virtual void ReportEvent(string eventId, IDictionary<string, object> eventParams) => Enqueue(eventId, eventParams!);

    public virtual void ReportEventImmediately(string eventId) => _ = PostAsync([CreateEvent(eventId, null)]);

    public virtual void ReportEventImmediately(string eventId, string eventValue) => _ = PostAsync([CreateEvent(eventId, Value(eventValue))]);

    public virtual void ReportEventImmediately<T>(string eventId, T eventValue) where T : struct
        => _ = PostAsync([CreateEvent(eventId, Value(eventValue))]);

    public virtual void ReportEventImmediately(string eventId, IDictionary<string, object> eventParams)
        => _ = PostAsync([CreateEvent(eventId, eventParams!)]);

    /// <summary>
    /// Posts the cached and the queued events; what fails stays cached.
    /// </summary>
    public async Task FlushCacheDataAsync()
    {
        List<JObject> events;
        await _cacheLock.WaitAsync().ConfigureAwait(false);
        try
        {
            events = ReadCache();
            if (events.Count > 0)
            {
                File.Delete(_cacheFile);
            }
        }
        finally
        {
            _cacheLock.Release();
        }
        events.AddRange(TakePending());
        await PostAsync(events).ConfigureAwait(false);
    }

    /// <summary>
    /// Moves the queued events to the cache file (before the program ends).
    /// </summary>
    public Task CacheDataAsync() => CacheAsync(TakePending());

    private static Dictionary<string, object?> Value(object value) => new() { [EventValueKey] = value };

    private void Enqueue(string eventId, IDictionary<string, object?>? eventParams)
    {
        var e = CreateEvent(eventId, eventParams);
        lock (_pending)
        {
            _pending.Add(e);
        }
    }

    private JObject CreateEvent(string eventId, IDictionary<string, object?>? eventParams)
    {
        var properties = new Dictionary<string, object?>(
            _commonPropertiesProvider.FilterCommonProperties(_commonPropertiesProvider.BuildCommonProperties()));
        foreach (var (key, value) in eventParams ?? new Dictionary<string, object?>())
        {
            properties[key] = value;
        }
        return new JObject
        {
            ["id"] = eventId,
            ["time"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            ["properties"] = JObject.FromObject(properties),
        };
    }

    private List<JObject> TakePending()
    {
        lock (_pending)
        {
            var events = _pending.ToList();
            _pending.Clear();
            return events;
        }
    }

    private Task PostPendingAsync() => PostAsync(TakePending());

    private async Task PostAsync(List<JObject> events)
    {
        if (events.Count == 0)
        {
            return;
        }
        try
        {
            var body = new JObject { ["appId"] = _fridayAppId, ["events"] = new JArray(events) };
            using var reply = await WebService.Http.PostAsync(_url,
                new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json")).ConfigureAwait(false);
            reply.EnsureSuccessStatusCode();
        }
        catch (Exception)
        {
            await CacheAsync(events).ConfigureAwait(false);
        }
    }

    private async Task CacheAsync(List<JObject> events)
    {
        if (events.Count == 0)
        {
            return;
        }
        await _cacheLock.WaitAsync().ConfigureAwait(false);
        try
        {
            var cached = ReadCache();
            cached.AddRange(events);
            Directory.CreateDirectory(Path.GetDirectoryName(_cacheFile)!);
            await File.WriteAllTextAsync(_cacheFile, new JArray(cached).ToString(Formatting.None)).ConfigureAwait(false);
        }
        finally
        {
            _cacheLock.Release();
        }
    }

    private List<JObject> ReadCache()
        => File.Exists(_cacheFile) ? JArray.Parse(File.ReadAllText(_cacheFile)).OfType<JObject>().ToList() : [];
}
