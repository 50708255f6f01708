/*
 * Body for removing a stored login from the local SSO server, identified by app id and pt_type.
 * The attribute's path is empty, so the Url the caller sets decides where it goes.
 */
using System.Runtime.Serialization;
using Sytazo.Net.Http;

namespace JalviRa.Apis.Services.Account.SsoService;

[Request("", RequestMethods.Delete)]
[DataContract]
class DeleteUserTokenToLocalServerRequest : JsonRequest
{
    [DataMember(Name = "pt_appid")]
    public string AppId { get; set; } = "";
    [DataMember(Name = "pt_type")]
    public string Type { get; set; } = "";
}
