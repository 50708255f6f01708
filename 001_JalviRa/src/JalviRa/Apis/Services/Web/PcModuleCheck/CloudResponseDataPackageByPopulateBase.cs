/*
 * Parses replies whose own fields sit inside a data envelope. The body is populated into a helper
 * whose Data is this instance, and the envelope's message and code are then copied back here. Its
 * constructor is protected, so only subclasses create it.
 */
using DotNetCampus.Logging;
using JalviRa.Utils;
using Newtonsoft.Json;

namespace JalviRa.Apis.Services.Web.PcModuleCheck;

/// <summary>
/// 使用<see cref="JsonConvert"/>.<see cref="JsonConvert.PopulateObject(string,object)"/> 解析
/// 解析cdes数据包的返回
/// </summary>
public class CloudResponseDataPackageByPopulateBase : CloudResponseByPopulateBase
{
    protected CloudResponseDataPackageByPopulateBase()
    {
    }

    /// <summary>
    /// 解析html
    /// </summary>
    /// <param name="html"></param>
    /// <exception cref="InvalidCastException"></exception>
    protected override void ParseHtml(string html)
    {
        var parseData = new ParseDataTempHelperModel() { Data = this };
        try
        {
            JsonConvert.PopulateObject(html, parseData);
        }
        catch (Exception ex)
        {
            Log.Error($"ParseHtmlError\r\n{Url}\r\n{html.SubstringSafe(0, 2000)}", ex);
            throw new InvalidCastException("请检查网络连接或网络认证", ex);
        }
        Message = parseData.Message;
        // This reads the helper's Code getter, so any statusCode fallback applied there is stored
        // here as a plain code.
        Code = parseData.Code;
    }


    private class ParseDataTempHelperModel : CloudResponseByPopulateBase
    {
        [JsonProperty("data")]
        public object? Data { get; set; }
    }
}
