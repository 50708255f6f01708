using Newtonsoft.Json;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation.Models;

/// <summary>
/// 智慧课堂环境状态信息
/// </summary>
public class EnvironmentHealthInfo
{
    /// <summary>
    /// 健康状态
    /// </summary>
    [JsonProperty]
    public bool Health { get; set; }


    /// <summary>
    /// 检测结果异常时的错误码
    /// </summary>
    [JsonProperty]
    public int ErrorCode { get; set; }

    /// <summary>
    /// 检测结果异常时的友好提示文本
    /// </summary>
    [JsonProperty]
    public string? Message { get; set; }
}
