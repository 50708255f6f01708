/*
 * Reads a JSON reply whose "result" array lists integer window handles, tagged by an "id".
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace JalviRa.UI.SideBars.ViewModels.ProcessManager;

public record VisibleWindows
{
    public VisibleWindows()
    {
    }

    [JsonPropertyName("id")] public string Id { get; init; }
    /// <summary>
    /// Starts empty, so a reply lacking "result" yields no handles.
    /// </summary>
    [JsonPropertyName("result")] public List<int> Handles { get; init; } = new List<int>();
}
