/*
 * Base for JSON replies that are filled in place. ParseHtml populates this instance from the body,
 * and Code merges the body's code with its statusCode field. IsSuccessBusiness requires an Ok code
 * and no Error. LogError and BuildErrorLog format the same failure text: code, HTTP status,
 * message and raw body.
 */
using System.Net;
using System.Runtime.Serialization;
using Sytazo.Net.Http;
using Sytazo.Net.WebServices.Monitors;
using DotNetCampus.Logging;
using JalviRa.Utils;
using Newtonsoft.Json;

namespace JalviRa.Apis.Services.Web.PcModuleCheck;

/// <summary>
/// 使用<see cref="JsonConvert"/>.<see cref="JsonConvert.PopulateObject(string,object)"/> 解析
/// </summary>
[DataContract]
public class CloudResponseByPopulateBase : JsonResponse, IApiMonitorResponse
{
    /// <summary>
    /// 初始化 <see cref="CloudResponseByPopulateBase"/> 类的新实例。
    /// </summary>
    public CloudResponseByPopulateBase()
    {
    }

    /// <summary>
    /// 初始化 <see cref="CloudResponseByPopulateBase"/> 类的新实例。
    /// </summary>
    public CloudResponseByPopulateBase(HttpStatusCode statusCode, Exception error) : base(statusCode, error)
    {
    }

    /// <summary>
    /// 业务消息
    /// </summary>
    [DataMember(Name = "message")]
    public string Message { get; set; } = string.Empty;

    /// <summary>
    /// 业务返回的错误类型
    /// </summary>
    private int _code;

    /// <summary>
    /// 错误类型
    /// </summary>
    [DataMember(Name = "code")]
    public virtual int Code
    {
        get
        {
            // A zero or negative body code gives way to a statusCode above 200: code 0 with
            // statusCode 500 gives 500, and code -1 with statusCode 404 gives 404.
            if (_code <= 0 && (BackendStatusCode > 200))
            {
                return BackendStatusCode!.Value;
            }
            // Code exactly 0 also gives way to any other non-zero, non-200 statusCode, such as
            // 150. Code -1 with statusCode 150 stays -1, and a positive code is always returned as
            // is.
            if (_code == 0 && BackendStatusCode.HasValue && BackendStatusCode != 0 && BackendStatusCode != 200)
            {
                return BackendStatusCode!.Value;
            }

            return _code;
        }
        set => _code = value;
    }

    /// <summary>
    /// 后端返回的状态码
    /// </summary>
    [DataMember(Name = "statusCode")]
    public int? BackendStatusCode { get; set; }


    /// <summary>
    /// 接口返回的状态码，兼容接口返回的int类型的接口
    /// </summary>
    public virtual CloudResponseCode ResponseCode => ((CloudResponseCode)Code);

    /// <summary>
    /// 是否业务成功
    /// </summary>
    public override bool IsSuccessBusiness => (ResponseCode == CloudResponseCode.Ok) && (Error == null);

    /// <summary>
    /// 解析html
    /// </summary>
    /// <param name="html"></param>
    /// <exception cref="InvalidCastException"></exception>
    protected override void ParseHtml(string html)
    {
        try
        {
            JsonConvert.PopulateObject(html, this);
        }
        catch (Exception ex)
        {
            // Logs the URL and at most the first 2000 characters of the body, then rethrows as
            // InvalidCastException with the original as the inner exception.
            Log.Error($"ParseHtmlError\r\n{Url}\r\n{html.SubstringSafe(0, 2000)}", ex);
            throw new InvalidCastException("请检查网络连接或网络认证", ex);
        }
    }

    /// <summary>
    /// 记录失败日志
    /// </summary>
    public void LogError(string prefix) => Log.Error(
            $"{prefix}\r\n[{GetType().FullName}] Code:{Code}; HttpStatusCode:{StatusCode}; {Message}\r\n{Html}",
            Error);

    /// <summary>
    /// 构建失败日志
    /// </summary>
    public string BuildErrorLog() => $"\r\n[{GetType().FullName}] Code:{Code}; HttpStatusCode:{StatusCode}; {Message}\r\n{Html}";
}
