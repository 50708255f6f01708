using System.Runtime.Serialization;
using Sytazo.Net.Http;

namespace JalviRa.Apis.Services.Account.SsoService;

/// <summary>
/// 获取本地用户信息的请求体
/// </summary>
[DataContract]
class GetUsersFromLocalServerRequest : JsonRequest
{
    /// <summary>
    /// 平台类型
    /// </summary>
    [DataMember(Name = "pt_type")]
    public string PtType { get; set; } = "";
}
