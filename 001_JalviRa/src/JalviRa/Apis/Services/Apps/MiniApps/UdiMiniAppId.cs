using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Apps.MiniApps;

/// <summary>
/// UDI 小工具应用 ID
/// </summary>
public record UdiMiniAppId
{
    /// <summary>
    /// Read from the JSON key "id". AppId stays null when the key is missing.
    /// </summary>
    [JsonPropertyName("id")]
    public string? AppId { get; init; }
}
