using System.Collections.Generic;
using System.Runtime.Serialization;
using Sytazo.Net.Http;

namespace JalviRa.Apis.Services.Account.SsoService;

/// <summary>
/// 获取本地用户信息的响应体
/// </summary>
[DataContract]
class GetUsersFromLocalServerResponse : JsonResponse
{
    /// <summary>
    /// 消息
    /// </summary>
    [DataMember(Name = "message")]
    public string Message { get; set; } = "";

    /// <summary>
    /// 用户信息列表
    /// </summary>
    [DataMember(Name = "data")]
    public IList<EasiAgentUserInfo> UsersData { get; set; } = new List<EasiAgentUserInfo>();
}
