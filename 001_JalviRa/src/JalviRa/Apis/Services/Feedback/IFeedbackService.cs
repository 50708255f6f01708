namespace JalviRa.Apis.Services.Feedback;

/// <summary>
/// 用户反馈。
/// </summary>
public interface IFeedbackService
{
    /// <summary>
    /// 提交一条反馈：文字 <paramref name="content"/>、图片文件 <paramref name="pictures"/>、投诉类别 <paramref name="tag"/>
    /// （可为空）、联系电话 <paramref name="phone"/>，<paramref name="includeLog"/> 时附上日志。
    /// </summary>
    /// <returns><c>true</c> 表示提交成功</returns>
    Task<bool> Submit(string content, List<string> pictures, string tag, string phone, bool includeLog);
}
