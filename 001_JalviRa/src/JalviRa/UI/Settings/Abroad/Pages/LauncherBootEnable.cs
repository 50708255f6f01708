/*
 * Maps the "bootEnable" flag of a JSON object to LauncherConfig, which defaults to false, and
 * declares a source-generated serializer context for that record.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

#pragma warning disable SYSLIB1037
namespace JalviRa.UI.Settings.Abroad.Pages;

/// <summary>
/// 开机启动 Tray
/// </summary>
internal record LauncherConfig
{
    [JsonPropertyName("bootEnable")]
    public bool BootEnable { get; init; } = false;
}

/// <summary>
/// 开机启动 Json
/// </summary>
[JsonSerializable(typeof(LauncherConfig))]
internal partial class LauncherBootEnableJsonContext : JsonSerializerContext
{
}
