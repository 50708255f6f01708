// Replacement of Sytazo.Net.WebServices.EventReport.Models (the maker's event-report models): the properties of one event.
namespace Sytazo.Net.WebServices.EventReport.Models;

/// <summary>
/// The properties of one reported event, by name.
/// </summary>
public class EventParamDictionary : Dictionary<string, object?>
{
    public EventParamDictionary()
    {
    }

    public EventParamDictionary(int capacity) : base(capacity)
    {
    }

    public EventParamDictionary(params (string Key, object Value)[] items) : base(items.Length)
    {
        foreach (var (key, value) in items)
        {
            this[key] = value;
        }
    }
}
