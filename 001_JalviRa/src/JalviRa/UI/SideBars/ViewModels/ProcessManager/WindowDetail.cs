/*
 * Reads a JSON reply pairing an "id" with a "result" object parsed as WindowInfo.
 */
using System.Text.Json.Serialization;

namespace JalviRa.UI.SideBars.ViewModels.ProcessManager;

public record WindowDetail
{
    [JsonPropertyName("id")]
    public string Id { get; init; }
    
    [JsonPropertyName("result")]
    public WindowInfo Info { get; init; }
}
