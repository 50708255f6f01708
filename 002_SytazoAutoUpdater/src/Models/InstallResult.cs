namespace Sytazo.AutoUpdater.Models;

/// <summary>
/// 安装结果
/// </summary>
public record InstallResult : DownloadResult
{
}
