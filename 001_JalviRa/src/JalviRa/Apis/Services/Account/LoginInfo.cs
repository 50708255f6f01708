/*
 * JSON shape of one SSO login record: the app code and a user data string.
 */
using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Account;
public class LoginInfo
{ 
    [JsonPropertyName("appcode")]
    public string AppId {get;init;}
    [JsonPropertyName("data")]
    public string UserInfo { get; init; }
}
