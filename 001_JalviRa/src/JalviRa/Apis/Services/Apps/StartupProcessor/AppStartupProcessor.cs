/*
 * Builds the command-line argument string used to start a mini app, and performs one-time setup of
 * the screen-perception feature. AppStartupProcessor picks a handler by app Id, falling back to
 * the default handler. It then asks that handler, in a fixed order, for the alignment, monitor,
 * optional authorization and special fragments, appending each one to the app's own arguments. The
 * first failed result is returned unchanged. The default handler formats these fragments and gets
 * credentials by trying the stored account, then single sign-on, then a QR login window.
 */
using System.Text;
using Avalonia.Platform;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Account;
using JalviRa.Apis.Services.Apps.MiniApps;
using JalviRa.Apis.Services.EasiScreenPerception;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.UI.Utils;

namespace JalviRa.Apis.Services.Apps.StartupProcessor;

class AppStartupProcessor : IAppStartupProcessor
{
    /// <summary>
    /// Guards the flag so that concurrent Initialize calls run the setup body only once.
    /// </summary>
    private readonly object _initializedLocker = new object();
    private bool _hasInitialized;
    private readonly IAppStartupArgumentHandler _defaultStartupArgumentHandler = new DefaultAppStartupArgumentHandler();

    public void Initialize()
    {
        lock (_initializedLocker)
        {
            if (_hasInitialized)
            {
                return;
            }

            // The flag is set inside the lock before the setup work runs, so a second caller
            // returns at once even while the first is still initializing, and a setup that throws
            // is not retried.
            _hasInitialized = true;
        }

        EasiScreenPerceptionCollection.Initialize();

        // 默认使用在线模式，当找不到离线数据时自动回退到离线数据
        // 当在线操作超时时自动回退到离线数据
        // 只有显式设置为 true 才相当于强制使用离线数据
        Esb.AppConfigurator.Of<ScreenPerceptionConfiguration>().IsUseOfflineMode = false;
    }

    public const string ScreenPerceptionToolKey = "com.sytazo.velsatec.easiscreenperceptionminiapp";

    /// <summary>
    /// Overrides keyed by exact mini app Id; any Id not listed here uses the default handler.
    /// </summary>
    private readonly IReadOnlyDictionary<string, IAppStartupArgumentHandler> _specialStartupArgumentHandlers =
        new Dictionary<string, IAppStartupArgumentHandler>
        {
            {ScreenPerceptionToolKey, new ScreenPerceptionAppStartupArgumentHandler()}
        };

    /// <summary>
    /// Only the screen perception tool's Id reports an event; any other Id is ignored.
    /// </summary>
    public void ReportToolOpenEvent(string appId)
    {
        if (appId == ScreenPerceptionToolKey)
        {
            EasiScreenPerceptionCollection.Reporter.ReportEvent("sidebar_entry_clicked");
        }
    }

    public async Task<AppArgumentResult> TryGetAppStartupArgumentAsync(MiniAppInfo miniAppInfo,
        MiniAppInfoOpeningContext context)
    {
        var handler = _defaultStartupArgumentHandler;

        if (_specialStartupArgumentHandlers.TryGetValue(miniAppInfo.Id, out var specialCase))
        {
            handler = specialCase;
        }

        // Fragments from the handler carry their own leading space, so they concatenate directly.
        // Example: "-x" + " --alignment Left" + " --monitor=2" gives "-x --alignment Left
        // --monitor=2".
        var arguments = new StringBuilder();

        // 使用指定的参数打开运行小程序
        if (miniAppInfo is LocalExecutableMiniAppInfo localMiniApp)
        {
            arguments.Append(localMiniApp.Arguments);
        }

        // 靠左还是靠右
        var alignmentResult = await handler.TryGetAlignmentArgumentAsync(context.Alignment);
        // Returning early skips every later step; for example, an authorization failure means the
        // special argument is never requested.
        if (!alignmentResult.Success)
        {
            return alignmentResult;
        }

        // A null fragment appends nothing, so an optional option is simply left out.
        arguments.Append(alignmentResult.Argument);
        // 指定在哪个屏幕上运行
        var appMonitorResult = await handler.TryGetAppMonitorArgumentAsync(context.Screen);

        if (!appMonitorResult.Success)
        {
            return appMonitorResult;
        }

        arguments.Append(appMonitorResult.Argument);

        if (miniAppInfo.IsNeedAuth)// 有些小程序需要传入授权参数
        {
            // Authorization is requested only for apps that need it; in the default handler this
            // may show login UI and wait for the user.
            var authResult = await handler.TryGetAppAuthArgumentAsync(context.Alignment, context.Screen);
            if (!authResult.Success)
            {
                return authResult;
            }

            arguments.Append(authResult.Argument);
        }

        var specialArgument = await handler.TryGetAppSpecialArgumentAsync();
        if (!specialArgument.Success)
        {
            return specialArgument;
        }

        arguments.Append(specialArgument.Argument);

        // Message stays unset on success.
        return new AppArgumentResult() {Success = true, Argument = arguments.ToString()};
    }
}

class DefaultAppStartupArgumentHandler : IAppStartupArgumentHandler
{
    public virtual Task<AppArgumentResult> TryGetAlignmentArgumentAsync(SideBarAlignment alignment)
    {
        // Any alignment other than Left is passed as Right.
        var argument = $" --alignment {(alignment == SideBarAlignment.Left ? "Left" : "Right")}";
        return Task.FromResult(new AppArgumentResult() {Success = true, Argument = argument});
    }

    public virtual Task<AppArgumentResult> TryGetAppMonitorArgumentAsync(Screen screen)
    {
        var screenId = new Native.ScreenEx(screen);
        // An empty screen Id gives a null fragment: no monitor option is passed, yet the step
        // still succeeds.
        var argument = string.IsNullOrEmpty(screenId.Id) ? null : $" --monitor={screenId.Id}";
        return Task.FromResult(new AppArgumentResult() {Success = true, Argument = argument});
    }

    public virtual async Task<AppArgumentResult> TryGetAppAuthArgumentAsync(SideBarAlignment alignment, Screen screen)
    {
        var authInfo = await GetAuthInfoAsync(alignment, screen);
        if (authInfo is null)
        {
            // In the default handler this is the only step that can fail; Message tells the caller
            // that user authorization info could not be obtained.
            return new AppArgumentResult() {Success = false, Argument = null, Message = "无法获取到用户授权信息"};
        }

        // Example: token "t" and user "u" give " --x-token t --uid u".
        var argument = $" --x-token {authInfo.Token} --uid {authInfo.UserId}";
        return new AppArgumentResult() {Success = true, Argument = argument};
    }

    public virtual Task<AppArgumentResult> TryGetAppSpecialArgumentAsync()
    {
        return Task.FromResult(new AppArgumentResult() {Success = true, Argument = null});
    }

    protected virtual async Task<AuthInfo?> GetAuthInfoAsync(SideBarAlignment alignment, Screen screen)
    {
        var accountService = Container.Current.EnsureGet<IAccountService>();
        // Stored credentials are used only when both are present and refreshing the user info with
        // the token succeeds; otherwise the method falls through to single sign-on.
        if (!string.IsNullOrEmpty(accountService.Token) && !string.IsNullOrEmpty(accountService.UserId) &&
            await accountService.UpdateUserInfo(accountService.Token))
        {
            return new AuthInfo()
            {
                Token = accountService.Token, UserId = accountService.UserId, UserName = accountService.UserName
            };
        }

        var ssoUserInfo = await accountService.GetSsoUserInfoAsync("");
        if (ssoUserInfo is not null)
        {
            // The single sign-on user info is used only if logging in with it succeeds.
            var ssoLoginSuccess = await accountService.LoginBySsoUserInfoAsync(ssoUserInfo);
            if (ssoLoginSuccess)
            {
                Log.Info($"通过单点登录获取到用户信息：{accountService.UserName} {ssoUserInfo.Uid}");
                return new AuthInfo()
                {
                    Token = accountService.Token, UserId = accountService.UserId, UserName = accountService.UserName
                };
            }
        }

        // As the last resort, it shows the QR login window on the given screen and side and waits
        // for it to close. It then rereads the account service, and an empty token or user Id
        // afterwards yields null.
        await new QrLoginWindow(new PositionInfo(alignment == SideBarAlignment.Right, screen, 16.0)).ShowAsync();
        if (string.IsNullOrEmpty(accountService.Token) || string.IsNullOrEmpty(accountService.UserId))
        {
            return null;
        }

        return new AuthInfo()
        {
            Token = accountService.Token, UserId = accountService.UserId, UserName = accountService.UserName
        };
    }

    /// <summary>
    /// Credentials carried from the account service into argument formatting; the default handler
    /// does not put UserName into the arguments.
    /// </summary>
    protected class AuthInfo
    {
        public required string Token { get; init; }

        public required string UserId { get; init; }

        public required string UserName { get; init; }
    }
}

/// <summary>
/// Result of one step or of the whole build; Success false, with Message, tells the caller to
/// abort.
/// </summary>
public class AppArgumentResult
{
    /// <summary>
    /// 授权是否成功
    /// </summary>
    public required bool Success { get; init; }

    /// <summary>
    /// 结果数据
    /// </summary>
    public required string Argument { get; init; }

    /// <summary>
    /// 结果描述
    /// </summary>
    public string Message { get; init; }
}
