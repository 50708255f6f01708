/*
 * Keeps the signed-in user's profile and login tokens, gained either from a polled QR-code login
 * or from a single sign-on token held by a platform-specific ISingleSignOnService. UpdateUserInfo
 * fills the profile from a token check, and ClearUserInfo empties it. Both login paths finish by
 * saving the user back to the sign-on service. The QR flow needs GetQrCodePictureAsync first, then
 * WaitingLogin with that code, and its state changes are raised on the Avalonia UI thread through
 * QrCodeStateChanged. A logout either starts here in LogoutAsync or arrives from the sign-on
 * service, which clears the profile and is re-raised as Logout.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Sytazo.Net.WebServices.Account.Seewo.QrCode;
using Sytazo.Net.WebServices.Account.Seewo.UserCenter.Models;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Account.WebService;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.Utils;

namespace JalviRa.Apis.Services.Account
{
    public class AccountService : IAccountService
    {
        /// <summary>
        /// Chosen once by operating system in the constructor; every sign-on read, save, token
        /// exchange and delete goes through it.
        /// </summary>
        private readonly ISingleSignOnService _singleSignOnService;

        /// <summary>
        /// 登录的 Token 值。
        /// </summary>
        public string? Token { get; private set; }

        /// <summary>
        /// 用户ID，用于与其他应用协作。
        /// </summary>
        public string? UserId { get; private set; }

        /// <summary>
        /// 手机号码。
        /// </summary>
        public string? Phone { get; private set; }
        public string? UserName { get; private set; }
        public string? UserPhotoUrl { get; private set; }

        public string? RealName { get; private set; }
        public string? UnitId { get; private set; }
        public string? UnitName { get; private set; }
        public string? StageId { get; private set; }
        public string? SubjectId { get; private set; }

        /// <summary>
        /// Replaced with a new GUID in "N" format on each new QR login and sent with the saved
        /// user; ClearUserInfo leaves it unchanged.
        /// </summary>
        public string SessionId { get; set; } = string.Empty;

        /// <summary>
        /// Checks the token through whichever _qrLogin is current. Only a successful response with
        /// data stores the token and copies every profile field; otherwise the earlier fields stay
        /// as they were and the result is false.
        /// </summary>
        public async Task<bool> UpdateUserInfo(string token)
        {
            var response = await _qrLogin.PostAsync<CheckAccountTokenResponse>(new CheckTokenRequest(token)).ConfigureAwait(false);
            string logMessage = response.Success ? "成功" : "失败";
            Log.Info($"根据Token获取用户信息 {logMessage} {response.Data?.AccountInfo.UserId}");
            if (response != null && response.Success && response.Data != null)
            {
                Token = token;
                UserId = response.Data.AccountInfo.UserId;
                Phone = response.Data.AccountInfo.Phone;
                UserName = response.Data.AccountInfo.UserName;
                RealName = response.Data.AccountInfo.RealName;
                UnitId = response.Data.AccountInfo.UnitId;
                UnitName = response.Data.AccountInfo.UnitName;
                StageId = response.Data.AccountInfo.StageId;
                SubjectId = response.Data.AccountInfo.SubjectId;
                UserPhotoUrl = response.Data.AccountInfo.PhotoUrl;
            }

            return response.Success;
        }

        /// <summary>
        /// Resets the profile and Token only; QrCodeLoginToken, SessionId and _lastSsoToken
        /// survive, so a later QR result with the same token is still skipped by ProcessLogin.
        /// </summary>
        private void ClearUserInfo()
        {
            Token = null;
            UserId = null;
            Phone = null;
            UserName = null;
            RealName = null;
            UnitId = null;
            UnitName = null;
            StageId = null;
            SubjectId = null;
            UserPhotoUrl = null;
        }

        /// <summary>
        /// Local state is cleared before the sign-on service is asked to delete the user, and the
        /// force flag is passed through unchanged.
        /// </summary>
        public async Task LogoutAsync(bool forceLogoutSameAccount = false)
        {
            ClearUserInfo();

            await DeleteSsoUser(forceLogoutSameAccount);
        }

        /// <summary>
        /// Token of the last verified QR login, compared in ProcessLogin to drop repeated Verified
        /// callbacks for the same token.
        /// </summary>
        public string? QrCodeLoginToken { get; private set; }

        public event EventHandler<QrStateInfo>? QrCodeStateChanged;

        /// <summary>
        /// Logo address placed in every user entry built by CreateUserInfo.
        /// </summary>
        internal const string EasiObservationLogoUrl = "https://static.edu-platform.example/login/logo-image";
        /// <summary>
        /// Rebuilt when GetQrCodePictureAsync gets a different app name; UpdateUserInfo and
        /// WaitingLogin then use that newer instance.
        /// </summary>
        private QrLogin _qrLogin;
        private string _lastAppName;
        /// <summary>
        /// Last token accepted by LoginBySsoUserInfoAsync; receiving the same token again reloads
        /// the profile without saving the user.
        /// </summary>
        private string _lastSsoToken = string.Empty;

        /// <summary>
        /// Throws NotImplementedException on any system other than Linux or Windows. The Linux
        /// service gets a getter for UserId, so it compares a remote logout with whoever is signed
        /// in at that moment.
        /// </summary>
        public AccountService()
        {
            if (OperatingSystem.IsLinux())
            {
                _singleSignOnService = new LinuxSingleSignOnService(() => UserId);
            }
            else if (OperatingSystem.IsWindows())
            {
                _singleSignOnService = new WindowsSingleSignOnService();
            }
            else
            {
                throw new NotImplementedException("当前操作系统不支持单点登录服务");
            }

            // A logout pushed by the sign-on service clears the profile and is forwarded as this
            // class's Logout with the same force flag.
            _singleSignOnService.Logout += (_, forceLogoutSameAccount) =>
            {
                ClearUserInfo();
                Logout?.Invoke(this, forceLogoutSameAccount); // 通知外部
            };
            // UcHost resolves the configurator from the current container, so that container must
            // already hold it when this service is constructed.
            _qrLogin = new QrLogin("EasiObservation", new Sytazo.Net.WebServices.WebServiceSettings
            {
                CachePath = Path.Combine(Esb.Path.TempFolder, "QrCache"),
                Host = $"{CustomContext.UcHost}/"
            });
            _lastAppName = "EasiObservation";
        }

        /// <summary>
        /// Always fetches on the Avalonia UI thread: GetX runs directly when the caller is already
        /// there, and is otherwise dispatched and awaited.
        /// </summary>
        public async Task<QrCodeImageObject?> GetQrCodePictureAsync(string appName)
        {
            if (Avalonia.Threading.Dispatcher.UIThread.CheckAccess())
            {
                return await GetX();
            }
            else
            {
                return await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(
                    async () => await GetX());
            }

            async Task<QrCodeImageObject?> GetX()
            {
                try
                {
                    // Calling again with the same app name keeps the existing instance; a
                    // different name replaces it.
                    if (_lastAppName != appName)
                    {
                        _qrLogin = new QrLogin(appName, new Sytazo.Net.WebServices.WebServiceSettings
                        {
                            CachePath = Path.Combine(Esb.Path.TempFolder, "QrCache"),
                            Host = $"{CustomContext.UcHost}/"
                        });
                        _lastAppName = appName;
                    }

                    return await _qrLogin.GetLoginQrAsync().TimeoutAfter(TimeSpan.FromSeconds(10));
                }
                catch (TimeoutException)
                {
                    Log.Warn("[AccountService] 获取二维码图片超时");
                    return null;
                }
            }
        }

        /// <summary>
        /// Starts polling the state of barCode and returns at once, since the task from
        /// WaitingLoginAsync is not awaited. The cancellation source and reset event are handed
        /// through unchanged.
        /// </summary>
        public void WaitingLogin(string barCode, CancellationTokenSource? cancellationTokenSource, ManualResetEvent? manualResetEvent)
        {
            _qrLogin.WaitingLoginAsync(
                    onProcessCallback: e =>
                    {
                        // 根据状态更新界面

                        var state = e.State;
                        switch (state)
                        {
                            // These five states only notify listeners; Verified also logs in, and
                            // any other state is ignored.
                            case QrState.Scanned:
                            case QrState.Confirm:
                            case QrState.Expired:
                            case QrState.Cancel:
                            case QrState.ScanException:
                                ProcessStateChanged(e.State, barCode);
                                break;
                            case QrState.Verified:
                                ProcessLogin(e, barCode);
                                break;
                        }
                    },
                    barCode,
                    cancellationTokenSource: cancellationTokenSource,
                    manualResetEvent);
        }

        /// <summary>
        /// Posts QrCodeStateChanged to the UI thread without waiting for its handlers.
        /// </summary>
        private void ProcessStateChanged(QrState state, string barCode)
        {
            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
            {
                QrCodeStateChanged?.Invoke(this, new QrStateInfo(state, barCode));
            });
        }

        /// <summary>
        /// A result without user info is dropped. The photo URL is updated on every Verified
        /// callback, but a token equal to QrCodeLoginToken stops here, so saving and notifying
        /// happen once per token. For example, two Verified callbacks with token "t1" save once and
        /// raise Verified once.
        /// </summary>
        private void ProcessLogin(QrLoginResult e, string barCode)
        {
            if (e.UserInfo is not { } userInfo)
            {
                return;
            }
            UserPhotoUrl = userInfo.PhotoUrl;
            if (QrCodeLoginToken == userInfo.TokenId)
            {
                return;
            }
            QrCodeLoginToken = userInfo.TokenId;
            SessionId = Guid.NewGuid().ToString("N");
            // A fresh SessionId goes with the saved entry; UserName in it comes from the current
            // profile, not from the QR result.
            _singleSignOnService.SaveUser(CreateUserInfo(userInfo.ResourceId, userInfo.TokenId, userInfo.PhotoUrl), SessionId);
            ProcessStateChanged(QrState.Verified, barCode);
        }

        public event EventHandler<bool>? Logout;

        public Task<System.Collections.Immutable.ImmutableArray<LoginInfo>> GetSsoUserInfos()
        {
            return _singleSignOnService.GetSsoLoginInfos();
        }

        public Task<SsoService.UserInfo?> GetSsoUserInfoAsync(string? filterSessionId)
        {
            return _singleSignOnService.GetSsoUserInfo(filterSessionId);
        }

        /// <summary>
        /// Clears the current user before asking for a token. If the exchanged token equals the
        /// last accepted one, it reloads the profile without saving the login again.
        /// </summary>
        public async Task<bool> LoginBySsoUserInfoAsync(SsoService.UserInfo info)
        {
            ClearUserInfo();

            var token = await _singleSignOnService.LoginBySsoUserInfoAsync(info);
            if (!string.IsNullOrEmpty(token) && token == _lastSsoToken)
            {
                return await UpdateUserInfo(token);
            }

            // A null or empty token gives false and leaves the profile cleared.
            var success = !string.IsNullOrEmpty(token);
            if (success)
            {
                success = await UpdateUserInfo(token!);
            }

            // Only a token whose profile loaded is remembered and saved. For example, the first
            // call with exchanged token "A" saves and stores "A", and a later call that again gets
            // "A" only reloads the profile.
            if (success)
            {
                _lastSsoToken = token!;
                // The entry uses the freshly loaded UserId, Token and photo, together with the
                // session id of the incoming info.
                _singleSignOnService.SaveUser(CreateUserInfo(UserId, Token, UserPhotoUrl), info.SessionId);
            }

            return success;
        }

        public Task DeleteSsoUser(bool forceLogoutSameAccount)
        {
            return _singleSignOnService.DeleteUser(forceLogoutSameAccount);
        }

        /// <summary>
        /// UserName comes from the current profile rather than a parameter and becomes empty when
        /// unset.
        /// </summary>
        private SsoService.UserInfo CreateUserInfo(string? userId, string? token, string? userPhotoUrl)
        {
            return new SsoService.UserInfo
            {
                Uid = userId,
                Token = token,
                PhotoUrl = userPhotoUrl,
                LogoUrl = EasiObservationLogoUrl,
                UserName = UserName ?? string.Empty,
            };
        }
    }

    /// <summary>
    /// Each host getter resolves the configurator again on every read, so the test or production
    /// choice follows the configuration at call time.
    /// </summary>
    internal static class CustomContext
    {
        public const string LauncherAppCode = "SeewoLauncher";
        public const string EasiObservationAppCode = "EasiObservation";
        public const string EasiObservationProduceName = "EasiObservation";

        public static string UcHost
        {
            get
            {
                var observationConfigurator = Sytazo.AppHosting.Extensions.DependencyInjection.ServiceExtensions
                    .EnsureGet<EasiObservationConfigurator>(Sytazo.AppHosting.Extensions.DependencyInjection
                        .Container.Current);
                if (observationConfigurator.IsUseTestEnvironment)
                {
                    return "http://id.test.edu-platform.example";
                }

                return "https://id.edu-platform.example";
            }
        }

        public static string UserCenterHost
        {
            get
            {
                var observationConfigurator = Sytazo.AppHosting.Extensions.DependencyInjection.ServiceExtensions
                    .EnsureGet<EasiObservationConfigurator>(Sytazo.AppHosting.Extensions.DependencyInjection
                        .Container.Current);
                if (observationConfigurator.IsUseTestEnvironment)
                {
                    return "http://account.test.edu-platform.example";
                }

                return "https://account.edu-platform.example";
            }
        }

        public static string EduHost
        {
            get
            {
                var observationConfigurator = Sytazo.AppHosting.Extensions.DependencyInjection.ServiceExtensions
                    .EnsureGet<EasiObservationConfigurator>(Sytazo.AppHosting.Extensions.DependencyInjection
                        .Container.Current);
                if (observationConfigurator.IsUseTestEnvironment)
                {
                    return "https://edu.test.edu-platform.example";
                }

                return "https://edu.edu-platform.example";
            }
        }

        public static string IfpdHost
        {
            get
            {
                var observationConfigurator = Sytazo.AppHosting.Extensions.DependencyInjection.ServiceExtensions
                    .EnsureGet<EasiObservationConfigurator>(Sytazo.AppHosting.Extensions.DependencyInjection
                        .Container.Current);
                if (observationConfigurator.IsUseTestEnvironment)
                {
                    return "http://ifpd.test.edu-platform.example";
                }

                return "https://ifpd.edu-platform.example";
            }
        }
    }

    /// <summary>
    /// 登录基本用户信息，用于外部判断登录的一些基本信息
    /// </summary>
    /// <param name="Token">用户Token，为null则没有登录</param>
    /// <param name="Uid">用户Id</param>
    public record BriefUserInfo(
        string? Token,
        string? Uid
    );

    /// <summary>
    /// 二维码状态变化的信息
    /// </summary>
    /// <param name="State">当前状态</param>
    /// <param name="BarCode">条码</param>
    public record QrStateInfo(QrState State, string BarCode);
}
