using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.希沃管家;

/// <summary>
/// 希沃管家接口返回的响应。
/// </summary>
/// <typeparam name="T">数据类型。</typeparam>
internal readonly record struct 希沃管家Response<T> where T : struct
{
    /// <summary>
    /// 返回码。
    /// </summary>
    [JsonPropertyName("code")]
    public required string Code { get; init; }

    /// <summary>
    /// 数据。
    /// </summary>
    [JsonPropertyName("data")]
    public required T? Data { get; init; }

    /// <summary>
    /// 信息。
    /// </summary>
    [JsonPropertyName("message")]
    public required string Message { get; init; }
}
