// Replacement of Sytazo.QOS.Live (the maker's live telemetry client): each event is posted at once to the telemetry
// host as {"appKey","events":[{"id","time","properties"}]}, with the properties set by SetProperties.
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sytazo.Net.WebServices;
using Sytazo.QOS.Live.Interfaces;

namespace Sytazo.QOS.Live;

/// <summary>
/// Posts events under <c>appKey</c> to <see cref="ReportUrl"/>; an event that fails to post is dropped.
/// </summary>
public class EventCollection(string appKey) : IEventCollection
{
    private const string ReportUrl = "https://telemetry.example/qos/live/v1/report";

    private readonly Dictionary<string, string> _properties = [];

    public void ReportEvent(string eventId) => ReportEvent(eventId, new Dictionary<string, object>());

    public void ReportEvent(string eventId, IDictionary<string, object> eventParams)
    {
        JObject properties;
        lock (_properties)
        {
            properties = JObject.FromObject(_properties);
        }
        foreach (var (key, value) in eventParams)
        {
            properties[key] = value is null ? JValue.CreateNull() : JToken.FromObject(value);
        }
        var e = new JObject { ["id"] = eventId, ["time"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), ["properties"] = properties };
        var body = new JObject { ["appKey"] = appKey, ["events"] = new JArray(e) };
        _ = PostAsync(body.ToString(Formatting.None));
    }

    public void SetProperties(string key, string value)
    {
        lock (_properties)
        {
            _properties[key] = value;
        }
    }

    public void RemoveProperty(string key)
    {
        lock (_properties)
        {
            _properties.Remove(key);
        }
    }

    private static async Task PostAsync(string body)
    {
        try
        {
            using var reply = await WebService.Http.PostAsync(ReportUrl, new StringContent(body, Encoding.UTF8, "application/json"))
                .ConfigureAwait(false);
        }
        catch (Exception)
        {
            // Live telemetry keeps nothing it could not send.
        }
    }
}
