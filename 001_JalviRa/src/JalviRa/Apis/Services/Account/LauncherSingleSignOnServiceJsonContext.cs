using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Account
{
    [JsonSerializable(typeof(LoginInfo))]
    [JsonSerializable(typeof(ImmutableArray<LoginInfo>))]
    [JsonSerializable(typeof(LogoutInfo))]
    [JsonSerializable(typeof(SsoService.UserInfo))]
    [JsonSerializable(typeof(LogoutContent))]
    internal partial class LauncherSingleSignOnServiceJsonContext : JsonSerializerContext
    {
    }
}
