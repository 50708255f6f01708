using System.Collections.Generic;
using System.Runtime.Serialization;
using Sytazo.Net.Http;

namespace JalviRa.Apis.Services.Account.SsoService;

/// <summary>
/// 将用户数据保存到本地服务器的请求
/// </summary>
[DataContract]
class SaveUserToLocalServerRequest : JsonRequest
{
    /// <summary>
    /// 应用 ID
    /// </summary>
    [DataMember(Name = "pt_appid")]
    public string AppId { get; set; }

    /// <summary>
    /// 平台类型
    /// </summary>
    [DataMember(Name = "pt_type")]
    public string Type { get; set; }

    /// <summary>
    /// 标识未登录状态下的用户头像
    /// </summary>
    [DataMember(Name = "pt_sysicourl")]
    public List<string> SysIcoUrl { get; set; }

    /// <summary>
    /// 用户 ID
    /// </summary>
    [DataMember(Name = "pt_userid")]
    public string UserId { get; set; }

    /// <summary>
    /// Token 信息
    /// </summary>
    [DataMember(Name = "pt_token")]
    public string Token { get; set; }

    /// <summary>
    /// 昵称
    /// </summary>
    [DataMember(Name = "pt_nickname")]
    public string Nickname { get; set; }

    /// <summary>
    /// 用户名
    /// </summary>
    [DataMember(Name = "pt_username")]
    public string UserName { get; set; }

    /// <summary>
    /// 用户头像
    /// </summary>
    [DataMember(Name = "pt_photourl")]
    public string PhotoUrl { get; set; }

    /// <summary>
    /// 当前时间戳
    /// </summary>
    [DataMember(Name = "pt_timestamp")]
    public long TimeStamp { get; set; }

    /// <summary>
    /// 会话 ID
    /// </summary>
    [DataMember(Name = "pt_session")]
    public string SessionId { get; set; }
}
