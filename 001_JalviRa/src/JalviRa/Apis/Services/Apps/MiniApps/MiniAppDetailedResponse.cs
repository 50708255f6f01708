/*
 * Holds a mini app's optional icon and its required per-language text map, and registers the
 * record with a source-generated System.Text.Json context for serialization.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Apps.MiniApps
{
    public record MiniAppDetailedResponse
    {
        [JsonPropertyName("icon")]
        public string? Icon { get; init; }
        // name->value
        [JsonPropertyName("langs")]
        public required Dictionary<string, string> Langs { get; init; }
    }
    [JsonSerializable(typeof(MiniAppDetailedResponse))]
    internal partial class MiniAppManagerJsonContext : JsonSerializerContext
    {
    }
}
