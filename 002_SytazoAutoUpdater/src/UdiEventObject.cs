using System.Text.Json.Serialization;

namespace Sytazo.AutoUpdater;

/// <summary>
/// A push from the device service: {"data": ...}.
/// </summary>
public class UdiEventObject<T>
{
    [JsonPropertyName("data")]
    public T? Data { get; set; }
}
