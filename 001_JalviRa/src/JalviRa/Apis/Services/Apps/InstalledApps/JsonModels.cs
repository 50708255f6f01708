using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Apps.InstalledApps;

/// <summary>
///     桌面文件列表
/// </summary>
public record DesktopFiles {
    /// <summary>
    ///     消息 ID
    /// </summary>
    [JsonPropertyName("id")]
    public string? Id { get; init; }

    /// <summary>
    ///     桌面文件列表
    /// </summary>
    [JsonPropertyName("result")]
    public ImmutableArray<DesktopFileInfo> Result { get; init; }
}

/// <summary>
///     桌面文件信息
/// </summary>
public record DesktopFileInfo {
    /// <summary>
    ///     应用 ID
    /// </summary>
    [JsonPropertyName("id")]
    public string Id { get; init; }

    /// <summary>
    ///     应用程序名称
    /// </summary>
    [JsonPropertyName("name")]
    public string Name { get; init; }

    /// <summary>
    ///     启动命令参数
    /// </summary>
    [JsonPropertyName("exec")]
    public string Exec { get; init; }

    /// <summary>
    ///     desktop 文件路径
    /// </summary>
    [JsonPropertyName("filePath")]
    public string? FilePath { get; init; }

    /// <summary>
    ///     图标路径
    /// </summary>
    [JsonPropertyName("iconPath")]
    public string? IconPath { get; init; }

    /// <summary>
    ///     desktop 文件来源
    /// </summary>
    [JsonPropertyName("from")]
    public string From { get; init; }
}
