namespace Sytazo.AutoUpdater.Models;

/// <summary>
/// 检查更新的结果
/// </summary>
public record CheckUpdateResult : GeneralResult
{
    /// <summary>
    /// 是否有更新可用
    /// </summary>
    public bool HasUpdate { get; init; }

    /// <summary>
    /// 可更新的版本
    /// </summary>
    public string NewVersion { get; init; }
}
