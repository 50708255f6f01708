using System.Runtime.Serialization;
using Sytazo.Net.Http;

namespace JalviRa.Apis.Services.Account.SsoService;

/// <summary>
/// 本地服务端返回响应
/// </summary>
[DataContract]
public class GeneralLocalServerResponse : JsonResponse
{
    /// <summary>
    /// 消息内容
    /// </summary>
    [DataMember(Name = "message")]
    public string Message { get; set; } = "";
}
