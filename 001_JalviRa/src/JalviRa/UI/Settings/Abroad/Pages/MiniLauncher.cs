using System.Text.Json;
using System.Text.Json.Serialization;

namespace JalviRa.UI.Settings.Abroad.Pages;

/// <summary>
/// 开机启动 Tray
/// </summary>
internal record MiniLauncherConfig
{
    /// <summary>
    /// Stored under the key "autoLaunch"; a missing key leaves it false.
    /// </summary>
    [JsonPropertyName("autoLaunch")]
    public bool AutoLaunch { get; init; } = false;
}

/// <summary>
/// 开机启动 Json
/// </summary>
[JsonSerializable(typeof(MiniLauncherConfig))]
internal partial class MiniLauncherJsonContext : JsonSerializerContext
{
}
