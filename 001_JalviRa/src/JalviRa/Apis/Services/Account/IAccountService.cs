using System.Collections.Immutable;
using System.Threading.Tasks;
using Sytazo.Net.WebServices.Account.Seewo.QrCode;
using JalviRa.Apis.Services.Account.SsoService;
using EventHandler = System.EventHandler;

namespace JalviRa.Apis.Services.Account;

/// <summary>
/// Current user account: token, profile, SSO one-tap login and QR login. String properties are
/// empty rather than null when nobody is logged in, except QrCodeLoginToken which is nullable.
/// </summary>
public interface IAccountService
{
    /// <summary>
    /// 登录令牌
    /// 若未登录则为空
    /// </summary>
    string Token { get; }

    /// <summary>
    /// SSO 会话 ID
    /// 若未登录则为空
    /// </summary>
    string SessionId { get; set; }

    /// <summary>
    /// 用户 ID
    /// 若未登录则为空
    /// </summary>
    string UserId { get; }

    /// <summary>
    /// 登录的手机号
    /// 若未登录则为空
    /// 另，仅使用验证码登录的用户才有此属性
    /// </summary>
    string Phone { get; }

    /// <summary>
    /// 用户名
    /// 若未登录则为空
    /// </summary>
    string UserName { get; }

    /// <summary>
    /// 用户公司
    /// </summary>
    string UnitName { get; }

    /// <summary>
    /// 头像链接
    /// </summary>
    string UserPhotoUrl { get; }

    /// <summary>
    /// 更新当前用户信息
    /// </summary>
    /// <param name="token">登录 Token</param>
    Task<bool> UpdateUserInfo(string token);

    /// <summary>
    /// 登出事件
    /// </summary>
    event EventHandler<bool>? Logout;

    /// <summary>
    /// 获取 SSO 登录信息
    /// </summary>
    Task<ImmutableArray<LoginInfo>> GetSsoUserInfos();

    /// <summary>
    /// 获取指定 SessionId 的登录信息
    /// </summary>
    Task<UserInfo?> GetSsoUserInfoAsync(string filterSessionId);

    /// <summary>
    /// 根据 SSO 登录信息登录，一键登录成功返回 true
    /// </summary>
    /// <param name="info">登录信息</param>
    Task<bool> LoginBySsoUserInfoAsync(UserInfo info);

    /// <summary>
    /// 登出
    /// </summary>
    /// <param name="forceLogoutSameAccount">是否强制登出账户相同的用户（例如前一个是手机号登录、后一个是 FACEID 登录）</param>
    Task LogoutAsync(bool forceLogoutSameAccount = false);

    /// <summary>
    /// 扫码登录的临时 Token，必须先获取 QrCodeLoginToken
    /// </summary>
    string? QrCodeLoginToken { get; }

    /// <summary>
    /// 获取登录二维码图片
    /// </summary>
    Task<QrCodeImageObject> GetQrCodePictureAsync(string appName);

    /// <summary>
    /// 扫码登录状态发生改变事件
    /// </summary>
    event EventHandler<QrStateInfo>? QrCodeStateChanged;

    /// <summary>
    /// 轮询登录
    /// </summary>
    /// <param name="barCode">登录二维码字符串</param>
    void WaitingLogin(string barCode, System.Threading.CancellationTokenSource cancellationTokenSource, System.Threading.ManualResetEvent manualResetEvent);
}
