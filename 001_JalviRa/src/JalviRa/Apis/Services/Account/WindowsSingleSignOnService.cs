/*
 * Shares a login with other local apps through the EasiAgent process's local server. Reads query
 * /getData/SSOLOGIN paths, and writes post to /saveData and /deleteData under the EasiObservation
 * app id. Signing in through SSO takes two steps. First GetSsoUserInfo picks a stored user. Then
 * LoginBySsoUserInfoAsync fetches that app's pt_token cookie and trades it at the user center
 * through TokenExchangeProvider. SaveUser records the last saved user, and DeleteUser does nothing
 * until SaveUser has run on the same instance.
 */
using Sytazo.Net.WebServices.Account.Seewo.UserCenter.Models;
using Sytazo.Net.WebServices;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Account.SsoService;
using JalviRa.Apis.Services.Account.WebService;
using System.Diagnostics;
using System.Collections.Immutable;

namespace JalviRa.Apis.Services.Account;

/// <summary>
/// 使用 EasiAgent (SSO 服务) 提供的单点登录服务
/// </summary>
public class WindowsSingleSignOnService : ISingleSignOnService
{
    /// <summary>
    /// Sent as pt_type when reading, saving and deleting stored logins.
    /// </summary>
    internal const string SsoLoginType = "SSOLOGIN";
    internal const string SsoLogoutType = "SSOLOGOUT";
    /// <summary>
    /// All local server calls share one WebService built from default WebServiceSettings and
    /// wrapped by the helper.
    /// </summary>
    public WindowsSingleSignOnService()
    {
        var settings = new WebServiceSettings();
        var webService = new Sytazo.Net.WebServices.WebService(settings);
        _serviceHelper = new SingleSignOnServiceHelper(webService);
    }

    public const string EasiNoteAppId = "EasiNote5";
    public const string LauncherAppId = "SeewoLauncher";
    public const string EasiObservationAppId = "EasiObservation";
    private readonly SingleSignOnServiceHelper _serviceHelper;

    /// <summary>
    /// Always completes with an empty array; no local server call is made.
    /// </summary>
    public Task<ImmutableArray<LoginInfo>> GetSsoLoginInfos()
    {
        return Task.FromResult(ImmutableArray<LoginInfo>.Empty);
    }

    /// <summary>
    /// Returns null when no matching agent user is found. Otherwise it copies the user's fields,
    /// taking the first system icon URL as LogoUrl, or null when that list is empty.
    /// </summary>
    public async Task<UserInfo?> GetSsoUserInfo(string filterSessionId)
    {
        var userInfo = await GetEasiAgentUserInfo(filterSessionId);
        if (userInfo == null) return null;
        return new UserInfo()
        {
            Uid = userInfo.UserId,
            AppId = userInfo.AppId,
            LogoUrl = userInfo.SysIcoUrl.FirstOrDefault(),
            PhotoUrl = userInfo.PhotoUrl,
            SessionId = userInfo.SessionId
        };
    }

    private async Task<EasiAgentUserInfo?> GetEasiAgentUserInfo(string filterSessionId)
    {
        // The flag is true when no process named EasiAgent exists, and in that case no user is
        // looked up.
        var isEasiAgentRunning = Process.GetProcesses().All(p => p.ProcessName != "EasiAgent");
        if (isEasiAgentRunning)
        {
            return null;
        }
        var users = await GetUsers();
        Log.Info($"Get sso users {users.Count}");
        // Launcher entries win over EasiNote entries. With a filter, entries whose SessionId
        // equals it are skipped. For example, filter "s1" passes over a Launcher entry in session
        // s1, then returns a Launcher entry in s2 if there is one, or else an EasiNote entry.
        if (string.IsNullOrEmpty(filterSessionId))
        {
            return users.FirstOrDefault(x => x.AppId == LauncherAppId) ??
                   users.FirstOrDefault(x => x.AppId == EasiNoteAppId);
        }
        else
        {
            return users.FirstOrDefault(x => x.AppId == LauncherAppId && x.SessionId != filterSessionId) ??
                   users.FirstOrDefault(x => x.AppId == EasiNoteAppId && x.SessionId != filterSessionId);
        }
    }

    /// <summary>
    /// When the user has no AppId, the Launcher's stored token is used. Returns the new token only
    /// when the exchange succeeded and its payload is non-blank, otherwise null.
    /// </summary>
    public async Task<string?> LoginBySsoUserInfoAsync(UserInfo info)
    {
        var exchangeToken = await GetTokenByAppId(info.AppId ?? LauncherAppId);
        var tokenExchangeProvider = new TokenExchangeProvider(exchangeToken);
        var response = await tokenExchangeProvider.ExchangeNewToken();
        Log.Info($"ExchangeNewToken {response.Success} {response.ErrorCode} IsNull:{string.IsNullOrEmpty(response.Data)}");
        if (response.Success && !string.IsNullOrWhiteSpace(response.Data))
        {
            return response.Data;
        }
        return null;
    }
     
    /// <summary>
    /// Remembers the user for DeleteUser, then stores it under EasiObservation with the SSOLOGIN
    /// type. A null session id is sent as an empty string, and a null photo URL or user name
    /// becomes an empty string.
    /// </summary>
    public Task SaveUser(UserInfo userInfo, string? sessionId)
    {
        _lastUserInfo = userInfo;
        var qrLoginUserInfo = new QrLoginUserInfo()
        {
            UserId = userInfo.Uid,
            TokenId = userInfo.Token,
            PhotoUrl = userInfo.PhotoUrl ?? string.Empty,
            CnName = userInfo.UserName ?? string.Empty
        };
        return SaveUser(EasiObservationAppId, qrLoginUserInfo, SsoLoginType, sessionId ?? string.Empty);
    }
    
    public Task DeleteUser(bool forceLogoutSameAccount)
    {
        if (_lastUserInfo == null)
        {
            return Task.CompletedTask;
        }
        return DeleteUser(EasiObservationAppId);
    }

    public event EventHandler<bool>? Logout;

    /// <summary>
    /// Copies the agent's users into a new list. A failed response yields an empty list, never
    /// null, so callers can count and search it directly.
    /// </summary>
    private async Task<IList<EasiAgentUserInfo>> GetUsers()
    {
        var response = await GetUsersResponse();
        List<EasiAgentUserInfo> users = [];
        if (!response.Success)
        {
            return users;
        }
        foreach (var user in response.UsersData)
        {
            users.Add(user);
        }
        return users;
    }
    private Task<GetUsersFromLocalServerResponse> GetUsersResponse()
    {
        return _serviceHelper.GetAsync<GetUsersFromLocalServerResponse>(new GetUsersFromLocalServerRequest()
        {
            Url = "/getData/SSOLOGIN",
            PtType = SsoLoginType
        });
    }

    /// <summary>
    /// The token comes back as the pt_token cookie, not in the body. A failure, an empty cookie
    /// collection or a missing pt_token cookie all give an empty string. The log records only
    /// whether a token was found.
    /// </summary>
    private async Task<string> GetTokenByAppId(string appId)
    {
        Log.Info($"[SSO] GetUserByAppId:{appId}");
        var response = await _serviceHelper.GetAsync<GeneralLocalServerResponse>(new GetUserTokenByAppIdRequest()
        {
            Url = $"/getData/SSOLOGIN/{appId}",
            Type = SsoLoginType,
            AppId = appId,
        }).ConfigureAwait(false);
        if (response.Success && response.Cookies.Count > 0)
        {
            var token = response.Cookies["pt_token"]?.Value ?? string.Empty;
            Log.Info($"[SSO] GetUserByAppId, Tk not null:{!string.IsNullOrEmpty(token)}");
            return token;
        }
        else
        {
            Log.Info($"[SSO] GetUserByAppId,Error {response.Message}");
            return string.Empty;
        }
    }

    /// <summary>
    /// The timestamp is taken at the moment of saving, in milliseconds.
    /// </summary>
    private async Task<GeneralLocalServerResponse> SaveUser(string appId, QrLoginUserInfo userInfo, string type, string sessionId)
    {
        var data = new SaveUserToLocalServerRequest()
        {
            Url = "/saveData",
            AppId = appId,
            Type = type,
            UserId = userInfo.UserId,
            Token = userInfo.TokenId,
            Nickname = userInfo.CnName,
            UserName = userInfo.Phone,
            PhotoUrl = userInfo.PhotoUrl,
            TimeStamp = ToTimeStamp(DateTime.UtcNow),
            SessionId = sessionId
        };
        Log.Info("[SSO] SaveUser ");
        var response = await _serviceHelper.PostAsync<GeneralLocalServerResponse>(data).ConfigureAwait(false);      
        return response;
    }

    /// <summary>
    /// Removes the SSOLOGIN entry for the given app id.
    /// </summary>
    private Task<GeneralLocalServerResponse> DeleteUser(string appId)
    {
        var request = new DeleteUserTokenToLocalServerRequest()
        {
            Url = "/deleteData",
            AppId = appId,
            Type = SsoLoginType,
        };
        return _serviceHelper.PostAsync<GeneralLocalServerResponse>(request);
    }

    /// <summary>
    /// Milliseconds since 1970-01-01; for example, one second after midnight on that date gives
    /// 1000. The cast drops any fraction of a millisecond. Callers pass UtcNow, so the result is
    /// Unix time.
    /// </summary>
    private static long ToTimeStamp(DateTime dateTime)
    {
        var timeSpan = dateTime - new DateTime(1970, 1, 1);
        return (long)timeSpan.TotalMilliseconds;
    }

    /// <summary>
    /// Set only by SaveUser. DeleteUser treats it as a sign that something was saved.
    /// </summary>
    private UserInfo? _lastUserInfo;
}
