using System.Text.Json.Serialization;

namespace Sytazo.AutoUpdater;

/// <summary>
/// An install progress push: {"progress": n, "state": "0" | "1" | "2"}.
/// </summary>
public class ProgressInfo
{
    [JsonPropertyName("progress")]
    public double Progress { get; set; }

    /// <summary>
    /// A ProgressState, by number or name.
    /// </summary>
    [JsonPropertyName("state")]
    public string? State { get; set; }
}
