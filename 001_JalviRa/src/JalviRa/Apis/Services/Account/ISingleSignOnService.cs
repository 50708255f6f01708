using System.Collections.Immutable;
using System.Threading.Tasks;
using JalviRa.Apis.Services.Account.SsoService;
namespace JalviRa.Apis.Services.Account;

/// <summary>
/// Stores and lists accounts shared across apps for single sign-on; login returns a SessionId or
/// null on failure.
/// </summary>
public interface ISingleSignOnService
{
    /// <summary>
    /// 获取多账号登录列表
    /// </summary>
    Task<ImmutableArray<LoginInfo>> GetSsoLoginInfos();

    /// <summary>
    /// 根据SessionId获取指定账号信息
    /// </summary>
    Task<UserInfo?> GetSsoUserInfo(string filterSessionId);

    /// <summary>
    /// 单点登录
    /// <remarks>
    /// 登录成功：返回 SessionId
    /// 登录失败：返回 Null
    ///
    /// 执行一键登录，之前，请自行通过服务端的一键登录 API 获取临时 Token，
    /// 并使用调用设备钥匙串的 API 获取 UnitPubtoken
    /// </remarks>
    /// </summary>
    Task<string?> LoginBySsoUserInfoAsync(UserInfo info);

    /// <summary>
    /// 将登录的用户保存到用户列表
    /// </summary>
    Task SaveUser(UserInfo userInfo, string sessionId);

    /// <summary>
    /// Removes the saved user; the flag matches IAccountService.LogoutAsync, also dropping entries
    /// for the same account logged in by another method.
    /// </summary>
    Task DeleteUser(bool forceLogoutSameAccount);

    /// <summary>
    /// 登出
    /// </summary>
    event System.EventHandler<bool>? Logout;
}
