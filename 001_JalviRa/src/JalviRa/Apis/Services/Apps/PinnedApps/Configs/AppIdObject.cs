/*
 * JSON shape carrying one app id under the "id" key.
 */
using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Apps.PinnedApps.Configs;

internal class AppIdObject
{
    [JsonPropertyName("id")]
    public required string AppId { get; init; }
}
