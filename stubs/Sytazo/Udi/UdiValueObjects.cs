// Replacement of Sytazo.Udi (the client of the board's local UDI device daemon): the bodies {"enable":b} and
// {"value":v} that many UDI paths take and push.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Sytazo.Udi;

/// <summary>
/// The body {"enable":true|false}.
/// </summary>
public record UdiEnableObject
{
    [JsonPropertyName("enable")]
    public bool? Enable { get; init; }

    public static UdiEnableObject FromJson(string json) => JsonSerializer.Deserialize<UdiEnableObject>(json) ?? new();

    public static string ToJson(bool enable) => JsonSerializer.Serialize(new UdiEnableObject { Enable = enable });
}

/// <summary>
/// The body {"value":n}.
/// </summary>
public record UdiInt32ValueObject
{
    [JsonPropertyName("value")]
    public int? Value { get; init; }

    public static UdiInt32ValueObject FromJson(string json) => JsonSerializer.Deserialize<UdiInt32ValueObject>(json) ?? new();

    public static string ToJson(int value) => JsonSerializer.Serialize(new UdiInt32ValueObject { Value = value });
}

/// <summary>
/// The body {"value":"text"}.
/// </summary>
public record UdiStringValueObject
{
    [JsonPropertyName("value")]
    public string? Value { get; init; }

    public static UdiStringValueObject FromJson(string json) => JsonSerializer.Deserialize<UdiStringValueObject>(json) ?? new();

    public static string ToJson(string value) => JsonSerializer.Serialize(new UdiStringValueObject { Value = value });
}

/// <summary>
/// The body {"value":true|false}.
/// </summary>
public record UdiBooleanValueObject
{
    [JsonPropertyName("value")]
    public bool? Value { get; init; }

    public static string ToJson(bool value) => JsonSerializer.Serialize(new UdiBooleanValueObject { Value = value });
}
