/*
 * Implements sign-on on Linux by exchanging JSON with the launcher through Esb.UdiClient paths. It
 * reads the shared login list, posts or removes this app's own entry, and listens for logout
 * notices sent to this app. GetSsoUserInfo picks the entry stored under EasiNoteAppId and returns
 * it only if it holds a token, and LoginBySsoUserInfoAsync exchanges that token for a new one.
 * Incoming logouts are checked against the current user id before Logout is raised.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Account.SsoService;
using JalviRa.Apis.Services.Account.WebService;

namespace JalviRa.Apis.Services.Account;

/// <summary>
/// 用于 Linux 系统的单点登录服务，通过 Udi 和启动器进程交换信息实现单点登录信息交换共享。
/// </summary>
public class LinuxSingleSignOnService : ISingleSignOnService
{
    public const string EasiNoteAppId = "com.seewo.easinote5";
    public const string EasiObservationAppId = "com.seewo.easiobservation";

    /// <summary>
    /// Read on every logout notice, so the check uses the user signed in at that moment.
    /// </summary>
    private readonly Func<string?> _userIdGetter;

    public LinuxSingleSignOnService(Func<string?> userIdGetter)
    {
        _userIdGetter = userIdGetter;
        Esb.UdiClient.AddHandler($"/v1/seewo/account/sso/logout/app/{EasiObservationAppId}", OnLogout);
    }

    public event EventHandler<bool>? Logout;

    /// <summary>
    /// Reading or parsing failures are logged and, like an empty response, yield an empty array.
    /// </summary>
    public async Task<ImmutableArray<LoginInfo>> GetSsoLoginInfos()
    {
        try
        {
            var content = await Esb.UdiClient.GetStringAsync("/v1/seewo/account/sso/login/app");
            if (!string.IsNullOrEmpty(content))
            {
#pragma warning disable CS8620
                return JsonSerializer.Deserialize(content, LauncherSingleSignOnServiceJsonContext.Default.ImmutableArrayLoginInfo);
#pragma warning restore CS8620
            }
        }
        catch (Exception e)
        {
            Log.Error("[LogInOut] GetSsoUserInfos failed.", e);
        }
        return ImmutableArray<LoginInfo>.Empty;
    }

    /// <summary>
    /// Reads the same list but returns only the EasiNoteAppId entry, with its nested user JSON
    /// parsed. The result is null when the list is empty, that entry or its user info is missing,
    /// the token is empty, or reading fails.
    /// </summary>
    public async Task<UserInfo?> GetSsoUserInfo(string? filterSessionId)
    {
        try
        {
            var content = await Esb.UdiClient.GetStringAsync("/v1/seewo/account/sso/login/app");
            if (!string.IsNullOrEmpty(content))
            {
                var loginInfos = JsonSerializer.Deserialize(content, LauncherSingleSignOnServiceJsonContext.Default.ImmutableArrayLoginInfo);
                if (loginInfos.Any())
                {
                    var info = loginInfos.FirstOrDefault(l => l.AppId == EasiNoteAppId);
                    if (!string.IsNullOrEmpty(info?.UserInfo))
                    {
                        var uf = JsonSerializer.Deserialize(info.UserInfo, LauncherSingleSignOnServiceJsonContext.Default.UserInfo);
                        if (!string.IsNullOrEmpty(uf?.Token))
                        {
                            return uf;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Log.Error("[LogInOut] GetSsoUserInfos failed.", e);
        }

        return null;
    }

    /// <summary>
    /// Returns the exchanged token only when the exchange succeeds with non-blank data; an empty
    /// input token or a failed exchange gives null, which AccountService treats as a failed login.
    /// </summary>
    public async Task<string?> LoginBySsoUserInfoAsync(UserInfo info)
    {
        if (!string.IsNullOrEmpty(info.Token))
        {
            var provider = new TokenExchangeProvider(info.Token);
            var newToken = await provider.ExchangeNewToken();
            Log.Info($"ExchangeNewToken {newToken.Success} {newToken.ErrorCode} IsNull:{string.IsNullOrEmpty(newToken.Data)}");
            if (newToken.Success && !string.IsNullOrWhiteSpace(newToken.Data))
            {
                return newToken.Data;
            }
        }

        return null;
    }

    /// <summary>
    /// Parses the outer LogoutInfo and then its nested user JSON, and ignores notices for another
    /// uid. For example, current "u1" with notice uid "u2" is skipped. If no one is signed in and
    /// the notice has no uid, the two nulls match and Logout is still raised.
    /// </summary>
    private void OnLogout(string data)
    {
        var reload = false;

        try
        {
            var logout = JsonSerializer.Deserialize(data, LauncherSingleSignOnServiceJsonContext.Default.LogoutInfo)!;
            var userInfo = JsonSerializer.Deserialize(logout.UserInfo, LauncherSingleSignOnServiceJsonContext.Default.UserInfo);
            var currentId = _userIdGetter();
            if (userInfo?.Uid != currentId)
            {
                Log.Info($"[AccountService] OnLogout，当前用户{currentId}与退出用户{userInfo?.Uid}不一致，不处理退出事件。");
                return;
            }

            // A reason of "force" in any letter case sets the flag passed with Logout.
            if (logout?.Reason.Equals("force", StringComparison.OrdinalIgnoreCase) == true)
            {
                reload = true;
            }

            Logout?.Invoke(this, reload);
        }
        catch (Exception e)
        {
            Log.Error($"[AccountService] OnLogout failed.", e);
        }
    }

    /// <summary>
    /// Serializes with default JsonSerializer options rather than the source-generated context,
    /// then posts to this app's login path.
    /// </summary>
    public Task SaveUser(UserInfo userInfo, string sessionId)
    {
        return Esb.UdiClient.PostAsync($"/v1/seewo/account/sso/login/app/{EasiObservationAppId}", JsonSerializer.Serialize(userInfo));
    }

    /// <summary>
    /// Posts a LogoutContent carrying the force flag to the same logout path this class listens on.
    /// </summary>
    public Task DeleteUser(bool forceLogoutSameAccount)
    {
        var bodyJson = JsonSerializer.Serialize(new LogoutContent(forceLogoutSameAccount));
        return Esb.UdiClient.PostAsync($"/v1/seewo/account/sso/logout/app/{EasiObservationAppId}", bodyJson);
    }
}
