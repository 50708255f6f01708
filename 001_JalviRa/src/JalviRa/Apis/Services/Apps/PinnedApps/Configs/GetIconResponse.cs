/*
 * JSON shape for an icon reply; a missing "icon" key leaves an empty string.
 */
using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Apps.PinnedApps.Configs;

internal class GetIconResponse
{
    [JsonPropertyName("icon")]
    public string Icon { get; init; } = string.Empty;
}
