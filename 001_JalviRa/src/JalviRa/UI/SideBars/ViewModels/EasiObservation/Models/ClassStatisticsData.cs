using Newtonsoft.Json;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation.Models;

/// <summary>
/// 生成观课报告所需的学情数据
/// </summary>
public class ClassStatisticsData
{
    /// <summary>
    /// 是否首次使用观课报告
    /// </summary>
    [JsonProperty("isNewUser")]
    public bool IsNewUser{ get; set; }

    /// <summary>
    /// 触发生成报告的最少授课时间
    /// </summary>
    [JsonProperty("theMinimumRequiredTimeOfReportGenerated")]
    public int TheMinimumRequiredTimeOfReportGenerated { get; set; } = 60;

    /// <summary>
    /// 过程数据
    /// </summary>
    [JsonProperty("algorithmData")]
    public AlgorithmData? AlgorithmData { get; set; }
}

/// <summary>
/// Process data for the report. When a field is missing from the JSON, each count and duration
/// reads 0 and LandingShowUrl stays null, so 0 cannot be told apart from an absent value.
/// </summary>
public class AlgorithmData
{
    /// <summary>
    /// 累计讲话字数
    /// </summary>
    [JsonProperty("speechWordCount")]
    public long SpeechWordCount { get; set; }

    /// <summary>
    /// 累计讲话时长
    /// </summary>
    [JsonProperty("speechTotalTime")]
    public long SpeechTotalTime { get; set; }

    /// <summary>
    /// 每分钟讲话字数
    /// </summary>
    [JsonProperty("speechRate")]
    public long SpeechRate { get; set; }

    /// <summary>
    /// 授课总时长
    /// </summary>
    [JsonProperty("totalTime")]
    public long TotalTime { get; set; }

    /// <summary>
    /// 本次授课观课报告网页链接
    /// </summary>
    [JsonProperty("landingShowUrl")]
    public string? LandingShowUrl { get; set; }//可为空
}
