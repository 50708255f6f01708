using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Apps.MiniApps;

/// <summary>
/// UDI 小程序信息
/// </summary>
/// <example>
/// {
///   "id": "1234567890",
///   "runType": 0,
///   "platform": 0
/// }
/// </example>
[JsonSerializable(typeof(ImmutableArray<UdiMiniAppInfo>))]
[JsonSerializable(typeof(ImmutableArray<UdiMiniAppId>))]
[JsonSerializable(typeof(UdiMiniAppInfo))]
[JsonSerializable(typeof(UdiMiniAppId))]
partial class MiniAppJsonContext : JsonSerializerContext;

/// <inheritdoc cref="UdiMiniAppInfo" />
public record UdiMiniAppId
{
    /// <summary>
    /// 小程序应用 ID
    /// </summary>
    [JsonPropertyName("id")]
    public required string AppId { get; init; }
}

/// <summary>
/// 小程序 UDI 信息
/// </summary>
public record UdiMiniAppInfo : UdiMiniAppId
{
    /// <summary>
    /// 小程序打开类型
    /// </summary>
    [JsonPropertyName("runType")]
    public int RunType { get; init; }

    /// <summary>
    /// 未知
    /// </summary>
    [JsonPropertyName("platform")]
    public int Platform { get; init; }
}
