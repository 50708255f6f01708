using System.Text.Json.Serialization;

namespace Sytazo.AutoUpdater.Models;

/// <summary>
/// 下载结果
/// </summary>
public record DownloadResult : GeneralResult
{
    /// <summary>
    /// 可安装的版本号，如1.2.0
    /// </summary>
    public string NewVersion { get; init; }
    
    /// <summary>
    /// 下载链接
    /// </summary>
    public string DownloadUrl { get; init; }

    /// <summary>
    /// 安装包md5
    /// </summary>
    public string FileMd5 { get; init; }

    /// <summary>
    /// 安装包的本地路径，完整的路径
    /// </summary>
    public string LocalFilePath { get; init; }

    /// <summary>
    /// 安装包文件大小(Byte)
    /// </summary>
    public string FileSize { get; init; }
}
