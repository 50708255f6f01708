/*
 * Decides whether the AI side-bar panel is shown and keeps an account logged in to it.
 * UpdateDataAsync hides the panel while observation runs; otherwise it shows the panel if the
 * feature is activated or a trial is enabled, then calls Login. Login tries single sign-on first
 * and falls back to UpdateQrCodeAsync, which fetches a QR image and hands its barcode to the
 * account service to wait on. The service reports progress through QrCodeStateChanged, and a
 * LoggedIn state completes the login in OnQrLogined. The fields _isQrLogin, _lastUserId and
 * _userIdBlacklist are shared by these paths; any successful login clears the blacklist.
 */
using Avalonia.Threading;
using Sytazo.Net.WebServices.Account.Seewo.QrCode;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Account;
using JalviRa.Apis.Services.EasiScreenPerception;
using JalviRa.Apis.Services.SeewoAI;
using JalviRa.UI.Core;
using JalviRa.UI.SideBars.ViewModels.EasiObservation;
using JalviRa.Framework.Mvvm;
using ReactiveUI;
using SeewoAiServiceClient;

namespace JalviRa.UI.SideBars.ViewModels;

/// <summary>
/// Backing fields are declared at the end of the class. The QrCodeStateChanged subscription made in
/// the constructor is never removed here.
/// </summary>
public class AiDisplayViewModel : ServiceViewModel, ISideBarDataProvider
{
    private readonly IAccountService _accountService = Container.Current.EnsureGet<IAccountService>();
    private string _userIdBlacklist = string.Empty; // 黑名单，自动尝试登录时会忽略此用户id
    private string _lastUserId = string.Empty;      // 最近登录的用户id
    private string _lastBarCode = string.Empty;     // 最近创建的二维码登录id
    public AiDisplayViewModel()
    {
        _accountService.QrCodeStateChanged += AccountServiceOnQrCodeStateChanged;
    }

    /// <summary>
    /// 刷新侧边栏数据
    /// </summary>
    public async Task UpdateDataAsync()
    {
        // If no SimpleModeViewModel is found among the ancestors, this breaks into an attached
        // debugger. The null-conditional check then treats observation as not running.
        var simpleModeViewModel = this.FindInTreeHierarchy<SimpleModeViewModel>();
        if (simpleModeViewModel is null)
            Debugger.Break();
        // While observation is running, the panel is hidden and no login is attempted.
        if (simpleModeViewModel?.IsObservationRunning == true)
        {
            IsShow = false;
            return;
        }

        var status = await Container.Current.EnsureGet<ISeewoAIService>().GetActivateStatus("EasiScreenPerception");
        // A null status counts as not activated, so the trial setting alone can still show the
        // panel.
        IsShow = status?.Activated == true || ScreenPerceptionConfigurator.Instance.IsAccountTrialEnabled;

        if (IsShow)
        {
            // Login is started without being awaited, so UpdateDataAsync can return before the
            // login attempt finishes.
            this.Login();
        }
    }

    public bool IsShow
    {
        get => _isShow;
        set => this.RaiseAndSetIfChanged(ref _isShow, value);
    }

    public string UserName
    {
        get => _userName;
        set => this.RaiseAndSetIfChanged(ref _userName, value);
    }

    public string UserPhotoUrl
    {
        get => _userPhotoUrl;
        set => this.RaiseAndSetIfChanged(ref _userPhotoUrl, value);
    }

    public string QrCodeImage
    {
        get => _qrCodeImage;
        set => this.RaiseAndSetIfChanged(ref _qrCodeImage, value);
    }

    public bool ShowExpandedQrCodeImage
    {
        get => _showExpandedQrCodeImage;
        set => this.RaiseAndSetIfChanged(ref _showExpandedQrCodeImage, value);
    }

    public QrCodeStatus QrCodeStatus
    {
        get => _qrCodeStatus;
        set => this.RaiseAndSetIfChanged(ref _qrCodeStatus, value);
    }

    public LoginStatus LoginStatus
    {
        get => _loginStatus;
        set => this.RaiseAndSetIfChanged(ref _loginStatus, value);
    }

    public void RefreshQrCode()
    {
        // Requests a new QR code without awaiting it, whatever the current login state is.
        UpdateQrCodeAsync();
    }

    public void Logout()
    {
        // The statuses below are reset at once, while the logout runs on the thread pool and is
        // not waited for.
        Task.Run(() => { _accountService.LogoutAsync(false); });
        LoginStatus = LoginStatus.None;
        QrCodeStatus = QrCodeStatus.None;
    }

    // 有时会遇到系统账号与极域账号不对应，登录的是极域账号，此时侧边栏显示错误。
    // 这种情况下可以调用此方法，先登出，再自动尝试登录侧边栏。只会登录到不是当前用户的其他用户。
    public void LogoutAndTryLogin()
    {
        // The previous user is blacklisted only after a single sign-on login. After a QR login,
        // the next automatic attempt may sign the same user in again.
        if (!_isQrLogin)
        {
            _userIdBlacklist = _lastUserId;
        }
        _ = LogoutThenLoginAsync();
    }

    private async Task LogoutThenLoginAsync()
    {
        // The statuses are reset before the logout finishes. A failed logout is only logged, and
        // the login attempt still follows.
        LoginStatus = LoginStatus.None;
        QrCodeStatus = QrCodeStatus.None;
        try
        {
            await Task.Run(() => _accountService.LogoutAsync(false));
        }
        catch (Exception ex)
        {
            Log.Error("[AiDisplay] Logout failed", ex);
        }
        await this.Login();
    }

    /// <summary>
    /// // 先尝试自动登录，如果失败则创建二维码，使用二维码登录
    /// </summary>
    private async Task Login()
    {
        // The method returns early only for a QR login that is already done. A single sign-on
        // session goes through the sign-on attempt again, so the shown user can change.
        if (LoginStatus == LoginStatus.Logined && _isQrLogin)
        {
            return;
        }

        // 尝试自动登录
        var ssoUserInfo = await _accountService.GetSsoUserInfoAsync("");
        Log.Info($"[EasiObservation] GetSsoInfo result: {ssoUserInfo is not null}");
        // A sign-on user is rejected only when its AppId is "EasiNote5" and its Uid equals the
        // blacklist. For example, with a blacklist of "u1" and such a user with Uid "u1", the QR
        // code is shown. Short-circuiting then skips LoginBySsoUserInfoAsync.
        var isSsoLogined = ssoUserInfo is not null && (ssoUserInfo.AppId != "EasiNote5" || ssoUserInfo.Uid != _userIdBlacklist) &&
            await _accountService.LoginBySsoUserInfoAsync(ssoUserInfo);
        if (isSsoLogined)
        {
            _isQrLogin = false;
            QrCodeStatus = QrCodeStatus.None;
            LoginStatus = LoginStatus.Logined;
            UserName = _accountService.UserName!;
            UserPhotoUrl = ssoUserInfo!.PhotoUrl!;
            _lastUserId = _accountService.UserId ?? string.Empty;
            // The blacklist lasts only until the next successful login.
            _userIdBlacklist = string.Empty;

            return;
        }

        // 自动登录失败，进入二维码登录
        _isQrLogin = false;
        _ = UpdateQrCodeAsync();
    }

    private async Task UpdateQrCodeAsync()
    {
        QrCodeStatus = QrCodeStatus.LoadingQrCode;
        LoginStatus = LoginStatus.QrCode;
        var qrCodeImageObject = await Task.Run(() => LoadQrCodePictureAsync());
        Log.Info($"[AiDisplay] GetQrCodePicture {qrCodeImageObject?.FilePath}");
        // The image is used only when its path is non-blank and the file exists. Otherwise the QR
        // code shows an error.
        if (!string.IsNullOrWhiteSpace(qrCodeImageObject?.FilePath) && File.Exists(qrCodeImageObject.FilePath))
        {
            QrCodeImage = qrCodeImageObject.FilePath;
            QrCodeStatus = QrCodeStatus.QrCode;

            // The wait for any earlier barcode is cancelled and disposed before a new one starts,
            // so only the latest barcode is being waited on.
            if (_cancellationTokenSource is not null)
            {
                await _cancellationTokenSource.CancelAsync();
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            if (_manualResetEvent is not null)
            {
                _manualResetEvent.Dispose();
                _manualResetEvent = null;
            }

            // A fresh event, created in the signaled state, and a fresh token source are passed to
            // WaitingLogin with the new barcode.
            _manualResetEvent = new ManualResetEvent(true);
            _cancellationTokenSource = new CancellationTokenSource();

            _lastBarCode = qrCodeImageObject.BarCode;
            _accountService.WaitingLogin(qrCodeImageObject.BarCode, _cancellationTokenSource, _manualResetEvent);
        }
        else
        {
            QrCodeStatus = QrCodeStatus.QrCodeError;
        }
    }

    private async Task<QrCodeImageObject?> LoadQrCodePictureAsync()
    {
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        var qrImage = await _accountService.GetQrCodePictureAsync(appName: "SeewoLauncher");
        stopwatch.Stop();

        // 获取二维码图片的请求，如果小于200ms完成，则等待200ms，这是为了显示“加载中”的时间
        if (stopwatch.ElapsedMilliseconds < 200)
        {
            await Task.Delay((int)(200 - stopwatch.ElapsedMilliseconds));
        }

        return qrImage;
    }

    private void AccountServiceOnQrCodeStateChanged(object? sender, QrStateInfo info)
    {
        // States not listed here leave QrCodeStatus unchanged. LoggedIn starts OnQrLogined without
        // awaiting it.
        switch (info.State)
        {
            case QrState.NetError:
                QrCodeStatus = QrCodeStatus.NetworkError;
                break;
            case QrState.BarcodeInvalid:
            case QrState.BarcodeNotExists:
                QrCodeStatus = QrCodeStatus.QrCodeError;
                break;
            case QrState.WaitingForConfirming:
                QrCodeStatus = QrCodeStatus.QrCodeScanned;
                break;
            case QrState.LoginFailed:
                QrCodeStatus = QrCodeStatus.LoginFailed;
                break;
            case QrState.LoggedIn:
                OnQrLogined();
                break;

        }

        // Every state event collapses the enlarged QR image.
        ShowExpandedQrCodeImage = false;
    }

    private async Task OnQrLogined()
    {
        // Fetches the user's profile with the QR login token. The result is then applied on the UI
        // thread.
        var updateResult = await _accountService.UpdateUserInfo(token: _accountService.QrCodeLoginToken);
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            if (updateResult)
            {
                UserName = _accountService.UserName!;
                UserPhotoUrl = _accountService.UserPhotoUrl!;
                _lastUserId = _accountService.UserId ?? string.Empty;
                _isQrLogin = true;
                _userIdBlacklist = string.Empty;
                LoginStatus = LoginStatus.Logined;
            }
            else
            {
                // On failure, the user id is cleared and LoginStatus is left unchanged, so the QR
                // panel stays visible with an error.
                _lastUserId = string.Empty;
                QrCodeStatus = QrCodeStatus.LoginFailed;
            }
        });
    }

    private bool _isShow;
    private string? _userName;
    private string? _userPhotoUrl;
    private QrCodeStatus _qrCodeStatus;
    private LoginStatus _loginStatus;
    private string? _qrCodeImage;
    private bool _showExpandedQrCodeImage;
    /// <summary>
    /// This field and the token source below belong to the current barcode wait and are replaced by
    /// UpdateQrCodeAsync.
    /// </summary>
    private ManualResetEvent? _manualResetEvent;
    private CancellationTokenSource? _cancellationTokenSource;
    private bool _isQrLogin;
}
