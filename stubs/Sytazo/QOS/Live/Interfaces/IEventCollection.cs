// Replacement of Sytazo.QOS.Live.Interfaces (the maker's live telemetry interfaces).
namespace Sytazo.QOS.Live.Interfaces;

/// <summary>
/// Reports events; every event carries the properties set so far.
/// </summary>
public interface IEventCollection
{
    void ReportEvent(string eventId);

    void ReportEvent(string eventId, IDictionary<string, object> eventParams);

    void SetProperties(string key, string value);

    void RemoveProperty(string key);
}
