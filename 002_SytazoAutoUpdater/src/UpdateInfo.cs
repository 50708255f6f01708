using System.Text.Json.Serialization;

namespace Sytazo.AutoUpdater;

/// <summary>
/// What the OTA service answers to canupdate, download and install.
/// </summary>
public class UpdateInfo
{
    [JsonPropertyName("newVersion")]
    public string? NewVersion { get; set; }

    [JsonPropertyName("downloadUrl")]
    public string? DownloadUrl { get; set; }

    [JsonPropertyName("fileMd5")]
    public string? FileMd5 { get; set; }

    [JsonPropertyName("localFilePath")]
    public string? LocalFilePath { get; set; }

    /// <summary>
    /// 安装包文件大小(Byte), as text like DownloadResult.FileSize.
    /// </summary>
    [JsonPropertyName("fileSize")]
    public string? FileSize { get; set; }
}
