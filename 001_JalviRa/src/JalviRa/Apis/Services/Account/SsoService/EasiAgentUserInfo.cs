/*
 * One stored login as the EasiAgent local server reports it, with pt_-prefixed field names.
 * WindowsSingleSignOnService picks among these by AppId and SessionId and maps the chosen one to a
 * UserInfo.
 */
using System.Runtime.Serialization;

namespace JalviRa.Apis.Services.Account.SsoService;

[DataContract]
public class EasiAgentUserInfo
{
    [DataMember(Name = "pt_appid")]
    public string AppId { get; set; } = "";
    [DataMember(Name = "pt_timestamp")]
    public long TimeStamp { get; set; }
    /// <summary>
    /// May be null. It is compared with a filter session id so that entries from that session can
    /// be skipped.
    /// </summary>
    [DataMember(Name = "pt_session")]
    public string? SessionId { get; set; }
    /// <summary>
    /// Defaults to an empty list. Only the first URL is used, as the logo.
    /// </summary>
    [DataMember(Name = "pt_sysicourl")]
    public IList<string> SysIcoUrl { get; set; } = new List<string>();
    [DataMember(Name = "pt_nickname")]
    public string Nickname { get; set; } = "";
    [DataMember(Name = "pt_username")]
    public string UserName { get; set; } = "";
    [DataMember(Name = "pt_userid")]
    public string UserId { get; set; } = "";
    [DataMember(Name = "pt_photourl")]
    public string PhotoUrl { get; set; } = "";
    [DataMember(Name = "pt_type")]
    public string Type { get; set; } = "";
}
