/*
 * Class-start data read through Newtonsoft: class and strategy-event ids, environment state,
 * maximum teaching duration and start timestamp.
 */
using Newtonsoft.Json;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation.Models;

/// <summary>
/// Ai服务上课开始背景数据模型
/// </summary>
public class ClassStartInfo
{
    [JsonProperty("classId")]
    public string? ClassId { get; set; }

    /// <summary>
    /// Like ClassId, this may be null when the key is missing from the JSON.
    /// </summary>
    [JsonProperty("strategyEventId")]
    public string? StrategyEventId { get; set; }

    /// <summary>
    /// 环境状态
    /// </summary>
    [JsonProperty("environmentalState")]
    public int EnvironmentalState { get; set; }

    /// <summary>
    /// 最大授课时长
    /// </summary>
    [JsonProperty("maxDuration")]
    public int MaxDuration { get; set; }

    /// <summary>
    /// 上课的时间戳
    /// </summary>
    [JsonProperty("startUtcTime")]
    public long StartUtcTime { get; set; }
}
