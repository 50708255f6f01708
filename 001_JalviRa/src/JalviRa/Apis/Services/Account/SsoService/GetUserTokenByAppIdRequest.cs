using System.Runtime.Serialization;
using Sytazo.Net.Http;

namespace JalviRa.Apis.Services.Account.SsoService;

/// <summary>
/// 根据应用 ID 获取本地用户信息的请求
/// </summary>
[DataContract]
class GetUserTokenByAppIdRequest : JsonRequest
{
    /// <summary>
    /// 平台类型
    /// </summary>
    [DataMember(Name = "pt_type")]
    public string Type { get; set; } = "";

    /// <summary>
    /// 应用 ID
    /// </summary>
    [DataMember(Name = "pt_appid")]
    public string AppId { get; set; } = "";
}
