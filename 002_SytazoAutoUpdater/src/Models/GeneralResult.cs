namespace Sytazo.AutoUpdater.Models;

/// <summary>
/// 请求的通用响应状态
/// </summary>
public enum GeneralState
{
    Success,
    Failed,
    Timeout,
}

/// <summary>
/// 通用的响应
/// </summary>
public record GeneralResult
{
    /// <summary>
    /// An unassigned State defaults to Success, the first member.
    /// </summary>
    public GeneralState State { get; init; }
    public string Message { get; set; } = "";
}
