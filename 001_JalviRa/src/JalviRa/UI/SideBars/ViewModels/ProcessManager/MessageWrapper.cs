/*
 * Holds one JSON "message" string for System.Text.Json.
 */
using System.Text.Json.Serialization;

namespace JalviRa.UI.SideBars.ViewModels.ProcessManager;

public record MessageWrapper
{
    [JsonPropertyName("message")]
    public string Message { get; set; } = default;
}
