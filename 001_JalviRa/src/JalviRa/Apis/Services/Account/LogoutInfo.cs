/*
 * JSON shapes for logout. LogoutInfo carries the reason, the app code and a user data string.
 * LogoutContent wraps the force flag given to its constructor.
 */
using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Account;
public class LogoutInfo
{
    [JsonPropertyName("reason")]
    public string Reason { get; init; }
    [JsonPropertyName("appcode")]
    public string AppId { get; init; }
    [JsonPropertyName("data")]
    public string UserInfo { get; init; }
}
public class LogoutContent(bool forceLogoutSameAccount)
{
    [JsonPropertyName("forceLogoutSameAccount")]
    public bool Force { get; init; } = forceLogoutSameAccount;
}
