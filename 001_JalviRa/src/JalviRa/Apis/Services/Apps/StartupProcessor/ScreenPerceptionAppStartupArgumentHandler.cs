/*
 * Builds the command-line arguments for launching the screen perception app. When the offline flag
 * in configuration is set, authorization is skipped and only an offline switch is produced.
 * Otherwise credentials are resolved in order: stored token refresh, then single sign-on, then a
 * QR login window. The token is then checked for AI recognition permission through device
 * activation, a 12-hour per-token cache, a module entrance check and a school check. IsActivated
 * sets the shared people-limit flag that the failure message and tips window read, so it must run
 * before them.
 */
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using static JalviRa.Apis.Esb;
using JalviRa.Apis.Services.Account;
using JalviRa.Apis.Services.EasiScreenPerception;
using JalviRa.Apis.Services.Helper;
using JalviRa.Apis.Services.SeewoAI;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Apis.Services.Web.PcModuleCheck;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.UI.Utils;

namespace JalviRa.Apis.Services.Apps.StartupProcessor;

internal class ScreenPerceptionAppStartupArgumentHandler : DefaultAppStartupArgumentHandler
{
    public override async Task<AppArgumentResult> TryGetAppAuthArgumentAsync(SideBarAlignment alignment, Avalonia.Platform.Screen screen)
    {
        // In offline mode authorization succeeds with no argument; the offline switch comes from
        // TryGetAppSpecialArgumentAsync instead.
        if (IsNeedUseOfflineMode())
            return new AppArgumentResult
            {
                Success = true,
                Argument = null,
                Message = "离线模式启动，不需要授权参数",
            };

        // Null means refresh, single sign-on and QR login all failed, including the case where the
        // login window was closed without logging in.
        var info = await GetAuthInfoAsync(alignment, screen);
        if (info is null)
            return new AppArgumentResult
            {
                Success = false,
                Argument = null,
                Message = $"无法获取到用户授权信息",
            };

        // 校验是否具备 AI识别权限
        if (!await IsActivated(info.Token))
        {
            var account = Container.Current.EnsureGet<IAccountService>();
            // 显示用户未激活的提示
            ShowUserNonActivatedTips(account,
                new PositionInfo(alignment == SideBarAlignment.Right, screen, OffsetX: 16.0));

            // Reads the flag that IsActivated just set, so this must stay after that call.
            var messageSnippet = _schoolNumberOfPeopleLimit
                ? "金标账号激活人数达上限"
                : $"该账号 {info.UserName} 未激活 AI识别 权限";
            return new AppArgumentResult
            {
                Success = false,
                Argument = null,
                Message = $"{messageSnippet}",
            };
        }

        // Example: token abc and user id 42 give " --x-token abc --uid 42".
        string appArguments = $" --x-token {info.Token} --uid {info.UserId}";
        return new AppArgumentResult
        {
            Success = true,
            Argument = appArguments,
        };
    }

    public override Task<AppArgumentResult> TryGetAppSpecialArgumentAsync()
    {
        // Online mode yields a null argument, meaning no extra switch.
        string args = IsNeedUseOfflineMode() ? " --offline-mode" : null;
        return Task.FromResult(new AppArgumentResult
        {
            Success = true,
            Argument = args,
        });
    }

    /// <summary>
    /// 获取标准版启动所需的授权参数
    /// </summary>
    protected override async Task<AuthInfo> GetAuthInfoAsync(SideBarAlignment alignment, Avalonia.Platform.Screen screen)
    {
        var account = Container.Current.EnsureGet<IAccountService>();

        // OAuth 登录方式
        if (!string.IsNullOrEmpty(account.Token) && !string.IsNullOrEmpty(account.UserId))
        {
            // A failed refresh falls through to single sign-on instead of returning, so stale
            // stored credentials are not used.
            var result = await account.UpdateUserInfo(account.Token);
            // 如果可以刷新用户信息，说明 Token 和 UserId 仍然有效，可直接用于授权
            if (result)
            {
                return new AuthInfo()
                {
                    Token = account.Token,
                    UserId = account.UserId,
                    UserName = account.UserName,
                };
            }
        }

        // 单点登录方式
        {
            var info = await account.GetSsoUserInfoAsync("");
            if (info != null)
            {
                // The returned values are read from the account after this login succeeds, not
                // from the SSO info itself.
                if (await account.LoginBySsoUserInfoAsync(info))
                {
                    Log.Info($"通过单点登录获取到用户信息：{account.UserName} {info.Uid}");
                    return new AuthInfo()
                    {
                        Token = account.Token,
                        UserId = account.UserId,
                        UserName = account.UserName,
                    };
                }
            }
        }

        // 获取失败时，显示登录弹窗
        {
            ReportShowQrLogin();

            // Awaits the window's closing; success is judged only by whether the account now holds
            // both a token and a user id.
            await new QrLoginWindow(new PositionInfo(alignment == SideBarAlignment.Right, screen, 16.0))
                .ShowAsync();
            if (string.IsNullOrEmpty(account.Token) || string.IsNullOrEmpty(account.UserId))
            {
                return null;
            }

            ReportLoginSucceed();

            return new AuthInfo()
            {
                Token = account.Token,
                UserId = account.UserId,
                UserName = account.UserName,
            };
        }
    }

    /// <summary>
    /// Maps token to the time its trial or school check last passed; entries are never removed,
    /// only overwritten.
    /// </summary>
    private readonly Dictionary<string, DateTime> _screenPerceptionEntranceDic = new();
    private readonly SchoolAuthHelper _schoolAuthHelper = new();
    /// <summary>
    /// True only when the school check reports the activation people limit; consumed by the failure
    /// message and tips.
    /// </summary>
    private bool _schoolNumberOfPeopleLimit;

    private async Task<bool> IsActivated(string token)
    {
        // Reset first so a limit seen on an earlier call is not reported for this token.
        _schoolNumberOfPeopleLimit = false;
        // 先请求是否已激活
        var configuration = await Container.Current.EnsureGet<ISeewoAIService>()
            .GetActivateStatus("EasiScreenPerception");
        // Device-level activation returns before the cache is consulted or written.
        if (configuration?.Activated is true)
        {
            Log.Info("设备已激活AI识别功能，不需要校验用户是否有试用权限");
            return true;
        }

        // 校验是否是试用设备权限
        if (_screenPerceptionEntranceDic.TryGetValue(token, out var dateTime)
            && DateTime.Now - dateTime < TimeSpan.FromHours(12))
        {
            return true;
        }

        var service = new ModuleUsageService(token);

        var checkResult = await service.CheckPcModuleEnableAsync(["easiScreenPerceptionEntrance"]);
        if (checkResult.EntryCollection?.EasiScreenPerceptionEntrance?.IsEnabled is true)
        {
            Log.Info("[EasiScreenPerception] 检测到账号具备内容感知权限，AI推荐已启用。");
            _screenPerceptionEntranceDic[token] = DateTime.Now;
            return true;
        }
        // 校验学校是否具备 AI识别权限
        var (schoolHasAuth, numberOfPeopleLimit) = await _schoolAuthHelper.CheckIfSchoolHasAuth(service);
        _schoolNumberOfPeopleLimit = numberOfPeopleLimit;
        // School permission counts only below the people limit; hitting the limit returns false
        // and produces the limit message.
        if (schoolHasAuth && !numberOfPeopleLimit)
        {
            Log.Info("[EasiScreenPerception] 检测到金标用户，且学校具备内容感知权限，AI推荐已启用。");
            _screenPerceptionEntranceDic[token] = DateTime.Now;
            return true;
        }

        return false;
    }


    private void ShowUserNonActivatedTips(IAccountService account, PositionInfo info)
    {
        // 隐藏手机号
        string phoneNumber = string.Empty;
        string tmp = account.Phone;
        // Example: 12345678901 becomes 123****8901; a null, empty or shorter value leaves the
        // number blank in the tips text.
        if (!string.IsNullOrEmpty(tmp) && tmp.Length >= 11)
            phoneNumber = tmp[..3] + "****" + tmp[7..];
        else
        {
            Log.Warn($"未能获取到正确的手机号：{account.UserId} {account.UserName}");
        }

        var tipsText = _schoolNumberOfPeopleLimit
            ? "激活人数已达上限，请联系学校管理员"
            : $"该账号 {phoneNumber} 未激活 AI识别 权限";
        new TipsWindow(tipsText, info).Show();
    }

    private void ReportShowQrLogin()
    {
        EasiScreenPerceptionCollection.Reporter.ReportEvent("sidebar_show_qrlogin");
    }

    private void ReportLoginSucceed()
    {
        EasiScreenPerceptionCollection.Reporter.ReportEvent("sidebar_login_succeed");
    }

    public bool IsNeedUseOfflineMode()
    {
        // Read on every call, so a configuration change applies to the next argument request.
        return AppConfigurator.Of<ScreenPerceptionConfiguration>().IsUseOfflineMode;
    }
}
