using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Apps.InstalledApps;

/// <summary>
///     应用程序变更信息
/// </summary>
public record AppChangedInfo {
    /// <summary>
    ///     变更应用 ID
    /// </summary>
    [JsonPropertyName("id")]
    public required string Id { get; init; }

    /// <summary>
    ///     变更类型
    /// </summary>
    [JsonPropertyName("type")]
    public required int ChangeType { get; init; }
}

[JsonSerializable(typeof(AppChangedInfo))]
public partial class AppChangedInfoJsonContext : JsonSerializerContext;
