namespace Sytazo.AutoUpdater.Models;

/// <summary>
/// 查询进度的状态
/// </summary>
public enum ProgressState
{
    InProgress,
    Completed,
    Failed,
}

/// <summary>
/// 进度
/// </summary>
public record ProgressData
{
    public int Progress { get; init; }
    /// <summary>
    /// An unassigned State defaults to InProgress, the first member.
    /// </summary>
    public ProgressState State { get; init; }
}
