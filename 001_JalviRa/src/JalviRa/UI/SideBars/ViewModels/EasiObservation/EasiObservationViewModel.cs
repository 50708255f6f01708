/*
 * Drives the classroom-observation sidebar. It checks over IPC whether the feature is enabled,
 * recovers a class that was already recording, polls the device environment, signs the user in by
 * SSO or by QR code, then starts and stops recording over IPC while a one-second timer shows the
 * elapsed time. Control runs from the constructor's background initialization through
 * TryRecoverData to either RecoverDataInternal or StartFirstEnvironmentCheckAsync, and then into
 * Login. From Login, a QR sign-in leads through OnQrLogined to StartObservation. Account events,
 * QR state events, MQTT reconnects and launcher requests re-enter this flow. Those handlers share
 * _lastUserId, _userIdBlacklist, the interlocked start/stop flags and the QR wait handles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Mcu;
using Sytazo.Net.WebServices.Account.Seewo.QrCode;
using DotNetCampus.Logging;
using static JalviRa.Apis.Esb;
using JalviRa.Apis.Services.Account;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.Framework.Mvvm;
using JalviRa.Localizations;
using JalviRa.UI.SideBars.ViewModels.EasiObservation.Ipc;
using JalviRa.UI.SideBars.ViewModels.EasiObservation.Models;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.UI.Utils;
using JalviRa.Utils;
using Newtonsoft.Json;
using ReactiveUI;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation;

public class EasiObservationViewModel : ServiceViewModel
{
    /// <summary>
    /// Resolved from the current container when the instance is built. Login, logout, QR code and
    /// SSO calls all go through it, and so do its Logout and QrCodeStateChanged events, which the
    /// constructor subscribes to.
    /// </summary>
    private readonly IAccountService _accountService =
        Sytazo.AppHosting.Extensions.DependencyInjection.ServiceExtensions.EnsureGet<IAccountService>(Sytazo.AppHosting.Extensions.DependencyInjection.Container.Current);

    /// <summary>
    /// Receives this instance, so it can reach back into the view model. Every StartRecord,
    /// StopRecord, environment check, entry check and recovery request is sent through it.
    /// </summary>
    private readonly EasiObservationIpcClient
        _ipcClient;

    /// <summary>
    /// Exists only while recording. OnObservationStarted creates it with the start time and maximum
    /// duration, End closes its dialog, and OnObservationStopped stops it and clears it.
    /// </summary>
    private CourseDurationTipManager? _courseDurationTipManager;
    /// <summary>
    /// Handed to the account service with the current QR barcode. It is replaced each time a new QR
    /// code is loaded, and Reset disposes it.
    /// </summary>
    private ManualResetEvent? _manualResetEvent;

    /// <summary>
    /// Cancels the account service's wait for the previous QR code. Cancelling and disposing it
    /// before a new code is issued keeps two waits from running at once.
    /// </summary>
    private CancellationTokenSource? _cancellationTokenSource;
    private DispatcherTimer? _timer;
    /// <summary>
    /// True while TryRecoverData is asking for a class to resume. KeepStatus reads it so that
    /// OnVisible does not restart detection during recovery.
    /// </summary>
    private bool _isInRecovery;
    /// <summary>
    /// Used as an int so that Interlocked.Exchange can test and set it in one step. 1 means a
    /// StartRecord request is in flight.
    /// </summary>
    private int _isStarting;
    /// <summary>
    /// Same pattern as _isStarting, for StopRecord. End holds it at 1 through its trailing
    /// two-second delay.
    /// </summary>
    private int _isStopping;

    /// <summary>
    /// Set for the whole first environment polling loop. KeepStatus then stops OnVisible from
    /// starting a second check in parallel.
    /// </summary>
    private bool _isFirstDetecting;
    /// <summary>
    /// Tells Login whether the current session came from a QR scan. A QR sign-in that is already
    /// active is kept instead of being replaced by the QR page again.
    /// </summary>
    private bool _isQrLogin;
    /// <summary>
    /// The error code from the most recent environment check or start response. OnVisible copies it
    /// back into EnvironmentErrorCode each time the sidebar is shown.
    /// </summary>
    private int _lastEnvironmentErrorCode;
    /// <summary>
    /// Set when the scanned state was reached before sign-in. OnQrLogined uses it to pick the
    /// qrcode_source value it reports.
    /// </summary>
    private bool _hasQrScanned;
    /// <summary>
    /// The barcode of the QR code currently shown. QR state events carrying any other barcode are
    /// ignored, so late events from an older code cannot change the UI.
    /// </summary>
    private string _lastQrBarCode = null!;

    #region Properties

    private LoginStatus _loginStatus;

    public LoginStatus LoginStatus
    {
        get => _loginStatus;
        set => this.RaiseAndSetIfChanged(ref _loginStatus, value);
    }

    private string? _userName;

    private string? _userPhotoUrl;

    /// <summary>
    /// Empty strings are stored as null, so bindings only see a real URL or null.
    /// </summary>
    public string? UserPhotoUrl
    {
        get => _userPhotoUrl;
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                value = null;
            }
            this.RaiseAndSetIfChanged(ref _userPhotoUrl, value);
        }
    }

    /// <summary>
    /// Also sets UserFirstName from the first character. For example, "Lin" gives "L", and null or
    /// empty gives an empty string.
    /// </summary>
    public string? UserName
    {
        get => _userName;
        set
        {
            this.RaiseAndSetIfChanged(ref _userName, value);
            if (!string.IsNullOrEmpty(value))
            {
                UserFirstName = value.Substring(0, 1);
            }
            else
            {
                UserFirstName = string.Empty;
            }
        }
    }

    private string _userFirstName = string.Empty;

    public string UserFirstName
    {
        get => _userFirstName;
        set => this.RaiseAndSetIfChanged(ref _userFirstName, value);
    }

    private EasiObservationStatus _observationStatus = EasiObservationStatus.Prepare;

    public EasiObservationStatus ObservationStatus
    {
        get => _observationStatus;
        set => this.RaiseAndSetIfChanged(ref _observationStatus, value);
    }

    /// <summary>
    /// Set by CheckEasiObservationEntryByIpc when the entry response has the tag "lite". Its setter
    /// is private, so only this class changes it.
    /// </summary>
    public bool IsLiteTag { get; private set; }

    private PrepareStatus _prepareStatus = PrepareStatus.DeviceDetecting;

    public PrepareStatus PrepareStatus
    {
        get => _prepareStatus;
        set => this.RaiseAndSetIfChanged(ref _prepareStatus, value);
    }

    private int _environmentErrorCode;

    public int EnvironmentErrorCode
    {
        get => _environmentErrorCode;
        set => this.RaiseAndSetIfChanged(ref _environmentErrorCode, value);
    }

    /// <summary>
    /// Holds the previous PrepareStatus as an int. It starts at -1, which matches no status, so the
    /// first check is always reported.
    /// </summary>
    private int _lastPrepareStatus = -1;

    private bool _isLoading;

    public bool IsLoading
    {
        get => _isLoading;
        set => this.RaiseAndSetIfChanged(ref _isLoading, value);
    }

    private int _errorCode;

    public int ErrorCode
    {
        get => _errorCode;
        set => this.RaiseAndSetIfChanged(ref _errorCode, value);
    }

    private bool _isStartFailed;

    public bool IsStartFailed
    {
        get => _isStartFailed;
        set => this.RaiseAndSetIfChanged(ref _isStartFailed, value);
    }

    private QrCodeStatus _qrCodeStatus;

    public QrCodeStatus QrCodeStatus
    {
        get => _qrCodeStatus;
        set => this.RaiseAndSetIfChanged(ref _qrCodeStatus, value);
    }

    private string? _qrCodeImage;

    public string? QrCodeImage
    {
        get => _qrCodeImage;
        set => this.RaiseAndSetIfChanged(ref _qrCodeImage, value);
    }

    private bool _showExpandedQrCodeImage;

    public bool ShowExpandedQrCodeImage
    {
        get => _showExpandedQrCodeImage;
        set => this.RaiseAndSetIfChanged(ref _showExpandedQrCodeImage, value);
    }

    private bool _isObservationUnsteady;

    public bool IsObservationUnsteady
    {
        get => _isObservationUnsteady;
        set => this.RaiseAndSetIfChanged(ref _isObservationUnsteady, value);
    }

    private bool _isStopFailed;

    public bool IsStopFailed
    {
        get => _isStopFailed;
        set => this.RaiseAndSetIfChanged(ref _isStopFailed, value);
    }

    private bool _isNewUser;

    public bool IsNewUser
    {
        get => _isNewUser;
        set => this.RaiseAndSetIfChanged(ref _isNewUser, value);
    }

    private bool _isRecordTooShort;

    public bool IsRecordTooShort
    {
        get => _isRecordTooShort;
        set => this.RaiseAndSetIfChanged(ref _isRecordTooShort, value);
    }

    private string? _landingShowUrl;

    public string? LandingShowUrl
    {
        get => _landingShowUrl;
        set => this.RaiseAndSetIfChanged(ref _landingShowUrl, value);
    }

    private bool _isShowNewUserQrCode;

    public bool IsShowNewUserQrCode
    {
        get => _isShowNewUserQrCode;
        set => this.RaiseAndSetIfChanged(ref _isShowNewUserQrCode, value);
    }

    private bool _isShowNormalExitConfirmDialog;

    public bool IsShowNormalExitConfirmDialog
    {
        get => _isShowNormalExitConfirmDialog;
        set => this.RaiseAndSetIfChanged(ref _isShowNormalExitConfirmDialog, value);
    }

    private bool _isShowSsoExitConfirmDialog;

    public bool IsShowSsoExitConfirmDialog
    {
        get => _isShowSsoExitConfirmDialog;
        set => this.RaiseAndSetIfChanged(ref _isShowSsoExitConfirmDialog, value);
    }

    #endregion

    private string? _lastAppId = string.Empty;

    /// <summary>
    /// The last user id that a switch-account prompt was shown for. The same user does not trigger
    /// the dialog twice in a row.
    /// </summary>
    private string _lastSwitchUserId = string.Empty;

    private string _lastUserId = string.Empty;
    /// <summary>
    /// The session id from just before a logout. Login passes it to GetSsoUserInfoAsync when it
    /// looks up SSO user info again.
    /// </summary>
    private string _lastSessionId = string.Empty;
    /// <summary>
    /// The user id that Login's SSO path must not sign in again. LogoutAndTryLoginWithBlackList
    /// fills it, and any successful sign-in or forced logout clears it.
    /// </summary>
    private string? _userIdBlacklist = string.Empty;

    /// <summary>
    /// Raised by Reset, by LogoutAndTryLogin and by Login when the network is down, so listeners
    /// can clear per-session UI.
    /// </summary>
    public event EventHandler? ObservationReset;
    public event EventHandler? ObservationStarted;
    public event EventHandler? ObservationStopped;
    public event EventHandler? AccountSwitched;

    /// <summary>
    /// Builds the IPC client, then hooks account logout, QR state changes and MQTT reconnects. On
    /// MQTT reconnect, the channel settings for the device model are posted again, but only while
    /// recording. Initialization then runs off the calling thread, and the entry check is retried
    /// up to 20 times.
    /// </summary>
    public EasiObservationViewModel()
    {
        _ipcClient = new EasiObservationIpcClient(this);
        _accountService.Logout += AccountServiceOnLogout;
        _accountService.QrCodeStateChanged += AccountServiceOnQrCodeStateChanged;
        UdiRegister.MqttConnected += (_, _) =>
        {
            if (ObservationStatus == EasiObservationStatus.Observating)
            {
                HandleSwitchChannelOnStart();
            }
        };

        Task.Run(async () =>
        {
            EasiObservationCollection.Initialize();
            PhysicalButtonManager.Instance.UpdatePhysicalButtonRegisterInfo();
            await InitializeEasiObservation(20);
        });
    }

    public bool IsRecording => _observationStatus == EasiObservationStatus.Observating;

    public async Task OnVisible()
    {
        // While detection, starting, recovery or recording is in progress, or a QR code has just
        // been scanned, showing the sidebar must not reset what the user sees.
        if (KeepStatus()) return;
        EnvironmentErrorCode = _lastEnvironmentErrorCode;
        IsStartFailed = false;
        // Login or End pages re-run Login, which is not awaited. They re-check the environment
        // only if the last result was abnormal. The Prepare page runs the whole
        // detection-plus-login sequence again.
        if (ObservationStatus == EasiObservationStatus.Login || ObservationStatus == EasiObservationStatus.End)
        {
            Login();
            if (PrepareStatus is PrepareStatus.DeviceAbnormal or PrepareStatus.DevicePartiallyAbnormal)
            {
                var (status, errorCode) = await CheckEnvironmentAsync();
                PrepareStatus = status;
                EnvironmentErrorCode = errorCode;
            }
        }
        else if (ObservationStatus == EasiObservationStatus.Prepare)
        {
            await Prepare();
        }
    }

    /// <summary>
    /// Returns true in any state where OnVisible should leave the page alone. The last condition
    /// keeps a scanned QR code on screen until the sign-in result arrives.
    /// </summary>
    private bool KeepStatus()
    {
        return _isFirstDetecting || _isStarting == 1 || _isInRecovery || ObservationStatus == EasiObservationStatus.Observating ||
                ObservationStatus == EasiObservationStatus.Login && QrCodeStatus == QrCodeStatus.QrCodeScanned;
    }

    /// <summary>
    /// Runs detection and then signs in only when the device is detected or partially abnormal.
    /// Fully abnormal and network-error results leave the user on the prepare page.
    /// </summary>
    public async Task Prepare(bool needDelay = false)
    {
        await PrepareInternalAsync(needDelay);
        if (PrepareStatus is PrepareStatus.DeviceDetected or PrepareStatus.DevicePartiallyAbnormal)
        {
            await Login();
        }
    }

    /// <summary>
    /// Returns the logout task so that callers can wait for it before signing in again. The UI
    /// switches to the login state at once, without waiting.
    /// </summary>
    private Task Logout(bool forceLogoutSameAccount = false)
    {
        _lastUserId = string.Empty; 
        // The session id is saved before logout, so the next Login asks for SSO info by the old
        // session.
        _lastSessionId = _accountService.SessionId;
        var logout = Task.Run(() => _accountService.LogoutAsync(forceLogoutSameAccount));
        ObservationStatus = EasiObservationStatus.Login;
        LoginStatus = LoginStatus.None;
        QrCodeStatus = QrCodeStatus.None;
        return logout;
    }

    /// <summary>
    /// Ignored unless the feature is enabled. Every accepted event clears _lastUserId on the UI
    /// thread. Only a forced logout ends a recording, clears the blacklist and starts a new
    /// sign-in. Recording is ended first, so StopRecord is sent while the account is still valid.
    /// </summary>
    private void AccountServiceOnLogout(object? sender, bool force)
    {
        if (!EasiObservationHelper.NeedShowEasiObservation) return;
        Log.Info($"[EasiObservation] {nameof(AccountServiceOnLogout)}, isForce: {force}");
        Dispatcher.UIThread.InvokeAsync(async () =>
        {
            _lastUserId = string.Empty;
            if (force)
            {
                if (ObservationStatus == EasiObservationStatus.Observating)
                {
                    await End();
                }

                _userIdBlacklist = string.Empty;
                LogoutAndTryLogin(force);
            }
        });
    }

    /// <summary>
    /// Sets the detecting state first, so the UI shows progress during the IPC check. With
    /// needDelay, the detecting state stays up for at least two seconds. For example, a check that
    /// takes 500 ms is followed by a 1500 ms delay.
    /// </summary>
    private async Task PrepareInternalAsync(bool needDelay)
    {
        ObservationStatus = EasiObservationStatus.Prepare;
        PrepareStatus = PrepareStatus.DeviceDetecting;
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        var (status, errorCode) = await CheckEnvironmentAsync().ConfigureAwait(true);
        if (needDelay && stopwatch.ElapsedMilliseconds < 2000)
        {
            await Task.Delay((int)(2000 - stopwatch.ElapsedMilliseconds));
        }

        stopwatch.Stop();
        PrepareStatus = status;
        EnvironmentErrorCode = errorCode;
        // A report is sent only when the status differs from the last one reported. The value sent
        // is ErrorCode in hex; for example, 47 is sent as "2F".
        if ((int)PrepareStatus != _lastPrepareStatus)
        {
            _lastPrepareStatus = (int)PrepareStatus;
            EasiObservationCollection.Report("pc_start_env_info", "error_code",
                ErrorCode.ToString("X"));
        }
    }

    public async Task ShowLogoutConfirm()
    {
        if (OperatingSystem.IsLinux() && (await _accountService.GetSsoUserInfos()).Any(s => s.AppId != "com.seewo.easiobservation" && s.UserInfo.Contains(_accountService.UserId)))  //判断当前账户是否单点登录其他应用
        {
            IsShowSsoExitConfirmDialog = true;
        }
        else
        {
            IsShowNormalExitConfirmDialog = true;
        }
    }

    /// <summary>
    /// Puts the current user on the blacklist before logging out. Login's SSO lookup then cannot
    /// sign the same account straight back in, and falls through to the QR code instead.
    /// </summary>
    public void LogoutAndTryLoginWithBlackList(bool forceLogoutSameAccount = false)
    {
        _userIdBlacklist = _lastUserId ?? string.Empty;
        LogoutAndTryLogin(forceLogoutSameAccount);
    }

    /// <summary>
    /// Logout and the next Login run as one chain that is not awaited. ObservationReset is raised
    /// at once, so listeners clear their UI without waiting for the network.
    /// </summary>
    private void LogoutAndTryLogin(bool forceLogoutSameAccount = false)
    {
        _ = LoginAfterLogoutAsync(Logout(forceLogoutSameAccount));
        ObservationReset?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A failed logout is only logged. Login still runs, so the user always ends up on either the
    /// SSO or the QR sign-in page.
    /// </summary>
    private async Task LoginAfterLogoutAsync(Task logout)
    {
        try
        {
            await logout;
        }
        catch (Exception ex)
        {
            Log.Error("[EasiObservation] Logout failed", ex);
        }
        await Login();
    }

    /// <summary>
    /// Asks whether to end the recording when a different user signs in elsewhere. It returns early
    /// for a repeat of the last prompted user id, and when the SSO info comes from the launcher
    /// app.
    /// </summary>
    public async Task ShowSwitchAccountConfirmDialogByCondition(string userId)
    {
        if (userId == _lastSwitchUserId) return;
        var userInfo = await _accountService.GetSsoUserInfoAsync(string.Empty);
        Log.Info($"[EasiObservation] {nameof(ShowSwitchAccountConfirmDialogByCondition)} {userId} {userInfo?.AppId == "SeewoLauncher"}");
        if (userInfo?.AppId == "SeewoLauncher") return;
        Dispatcher.UIThread.InvokeAsync(async () =>
        {
            // This is re-checked on the UI thread because the recording may have ended, or the
            // account may already match, by the time the dialog would be shown.
            if (ObservationStatus != EasiObservationStatus.Observating
                || _accountService.UserId == userId)
            {
                return;
            }

            _lastSwitchUserId = userId;
            var switchAccountConfirmDialog = new EasiObservationConfirmDialog(Lang.Current.EO.AccountSwitchSureToContinue, Lang.Current.EO.Tip.End, Lang.Current.EO.ContinueCollect);
            await switchAccountConfirmDialog.ShowAsync();
            // Choosing to end sends StopRecord without waiting for its statistics. The state is
            // then stopped and reset locally, so no report page follows this path.
            if (switchAccountConfirmDialog.ClickNormal)
            {
                Log.Info($"[EasiObservation] StopImmediately");
                _ipcClient.GetServerResponseAsync<IpcResponseMessage<ClassStatisticsData>>("StopRecord");
                OnObservationStopped();
                Reset();
                EasiObservationCollection.Report("pc_end_account_switch");
            }
            else
            {
                EasiObservationCollection.Report("pc_account_switch_continue");
            }
        });
    }

    /// <summary>
    /// Cancels the QR wait and stops the elapsed-time timer. It also clears every result flag left
    /// by the previous recording. Both StartObservation and the forced-stop paths call it, so each
    /// session starts clean.
    /// </summary>
    private void Reset()
    {
        StopTimer();
        if (_cancellationTokenSource != null)
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }

        if (_manualResetEvent != null)
        {
            _manualResetEvent.Dispose();
            _manualResetEvent = null;
        }

        IsNewUser = false;
        ErrorCode = 0;
        IsRecordTooShort = false;
        IsObservationUnsteady = false;
        IsStopFailed = false;
        LandingShowUrl = null;
        DurationText = string.Empty;
        ObservationReset?.Invoke(this, EventArgs.Empty);
    }

    #region EO Ipc API

    /// <summary>
    /// StartObservation is not awaited, so the status switches to Login before the start completes.
    /// The report is sent immediately and carries the last SSO source app id.
    /// </summary>
    public void Start()
    {
        ObservationStatus = EasiObservationStatus.Login;
        StartObservation();
        EasiObservationCollection.Report("pc_start_click", new Dictionary<string, object>
        {
            { "single_sign_source", _lastAppId! }
        });
    }

    /// <summary>
    /// The interlocked exchange lets only one start run at a time; a second call while one is
    /// pending returns at once. Reset runs first, so a pending QR wait and any flags from the last
    /// class cannot leak into this one.
    /// </summary>
    private async Task StartObservation()
    {
        if (Interlocked.Exchange(ref _isStarting, 1) == 1) return;
        Reset();
        IsLoading = true;

        try
        {
            var response =
                await _ipcClient.GetServerResponseAsync<IpcResponseMessage<ClassStartInfo>>("StartRecord",
                    new StartRecordArgument { Token = _accountService.Token, UserId = _accountService.UserId }).TimeoutAfter(TimeSpan.FromSeconds(35));
            Log.Info(
                $"[EasiObservation] [IPC] StartRecord {response?.Success} {response?.Message} {response?.ErrorCode} EnvironmentalState: {response?.Data?.EnvironmentalState} 课程开启时间：{response?.Data?.StartUtcTime} 课程最大时长：{response?.Data?.MaxDuration}");

            IsLoading = false;

            // EnvironmentalState 0 marks the environment as good even when the start itself
            // failed, so the prepare page shows the device as detected.
            if (response != null && response.Data?.EnvironmentalState == 0)
            {
                PrepareStatus = PrepareStatus.DeviceDetected;
                EnvironmentErrorCode = 0;
                _lastEnvironmentErrorCode = 0;
            }

            if (response is { Success: true })
            {
                IsStartFailed = false;
                _durationText = string.Empty;
                _duration = default;
                // When the service gives no start time or no maximum, the current UTC time and 100
                // are used. For example, a response with MaxDuration 0 starts the tip manager with
                // 100.
                var startUtcTime = response.Data is null || response.Data.StartUtcTime == 0
                    ? DateTime.UtcNow
                    : DateTimeHelper.GetDateTime(response.Data.StartUtcTime);
                var maxDuration = response.Data is null || response.Data.MaxDuration == 0
                    ? 100
                    : response.Data.MaxDuration;
                OnObservationStarted(startUtcTime, maxDuration);
                ServiceExtensions.EnsureGet<EasiObservationConfigurator>(Container.Current).LastUserPhotoUrl =
                    _accountService.UserPhotoUrl;
                if (response.Data != null)
                {
                    var data = response.Data;
                    if (data.ClassId != null)
                    {
                        EasiObservationCollection.Reporter.SetProperties("class_id",
                            data.ClassId);
                    }

                    if (!string.IsNullOrEmpty(data.StrategyEventId))
                    {
                        EasiObservationCollection.Report(data.StrategyEventId);
                    }

                    // A successful start can still report EnvironmentalState 1 with an error code.
                    // Recording goes on, but it is flagged unsteady and the device is shown as
                    // partially abnormal.
                    if (data.EnvironmentalState == 1 && response.ErrorCode != 0)
                    {
                        PrepareStatus = PrepareStatus.DevicePartiallyAbnormal;
                        IsObservationUnsteady = true;
                        ErrorCode = response.ErrorCode;
                        EnvironmentErrorCode = response.ErrorCode;
                        _lastEnvironmentErrorCode = response.ErrorCode;
                    }
                }
            }
            else
            {
                IsStartFailed = true;
                EasiObservationCollection.Report("pc_start_failed", "error_code",
                    response?.ErrorCode.ToString("X") ?? "0xFF");
                // Only EnvironmentalState 2 marks the device fully abnormal. When there is no
                // response at all, the report says "0xFF" and the UI error code becomes 95.
                if (response?.Data?.EnvironmentalState == 2 && response.ErrorCode != 0)
                {
                    PrepareStatus = PrepareStatus.DeviceAbnormal;
                    _lastEnvironmentErrorCode = response.ErrorCode;
                }

                EnvironmentErrorCode = response?.ErrorCode ?? 95;
            }
        }
        catch (TimeoutException ex)
        {
            Log.Error("[EasiObservation] StartObservation Timeout", ex);
            // Timeouts and any other exception both end with error code 10 and the start-failed
            // flag set. Execution then falls through to clear the loading and starting flags.
            EnvironmentErrorCode = 10;
            IsStartFailed = true;
        }
        catch (Exception ex)
        {
            Log.Error("[EasiObservation] StartObservation Failed", ex);
            EnvironmentErrorCode = 10;
            IsStartFailed = true;
        }

        IsLoading = false;
        _isStarting = 0;
    }

    /// <summary>
    /// The interlocked flag stops overlapping stops, such as a button press together with the
    /// duration-limit callback. Camera channel settings and the timer are released before
    /// StopRecord, so the shown duration freezes while the request runs.
    /// </summary>
    public async Task End()
    {
        if (Interlocked.Exchange(ref _isStopping, 1) == 1) return;
        HandleSwitchChannelOnStop();
        StopTimer();
        _courseDurationTipManager?.TryCloseDialog();
        IsLoading = true;

        try
        {
            var response =
                await _ipcClient.GetServerResponseAsync<IpcResponseMessage<ClassStatisticsData>>("StopRecord").TimeoutAfter(TimeSpan.FromSeconds(35));
            Log.Info(
                $"[EasiObservation] [IPC] StopRecord {response?.Success} {response?.Message} {response?.ErrorCode}");

            // A successful stop that carries algorithm data counts as finished. It is either too
            // short for a report, or it may show the new-user landing page. A success without
            // algorithm data is handled as an abnormal stop.
            if (response is { Success: true, Data: { } data })
            {
                Log.Info($"[EasiObservation] [IPC] StopRecord {JsonConvert.SerializeObject(data)}");
                if (data.AlgorithmData != null)
                {
                    // For example, a TotalTime of 200 against a minimum of 300 sets
                    // IsRecordTooShort and skips the new-user landing page.
                    if (data.AlgorithmData.TotalTime < data.TheMinimumRequiredTimeOfReportGenerated)
                    {
                        IsRecordTooShort = true;
                    }
                    else
                    {
                        HandleNewUser(data);
                    }

                    EasiObservationCollection.Report("pc_end_finish_success");
                }
                else
                {
                    HandleNewUser(data);
                    AbnormallyStop(response.ErrorCode);
                }
            }
            else
            {
                // A failed or empty response still lets new-user data through. Its error code
                // defaults to 111 when there is no response.
                HandleNewUser(response?.Data);
                AbnormallyStop(response?.ErrorCode ?? 111);
            }
        }
        catch (Exception ex)
        {
            Log.Error("[EasiObservation] StopRecord Failed", ex);
            AbnormallyStop(10);
        }

        // Stopped state is applied whatever the outcome. The unsteady and stop-failed flags stay
        // visible for two seconds before they are cleared. _isStopping stays set during that
        // window, so a second End in it returns at once.
        IsLoading = false;
        EasiObservationCollection.Reporter.RemoveProperty("class_id");
        OnObservationStopped();
        await Task.Delay(2000);
        IsObservationUnsteady = false;
        IsStopFailed = false;
        _isStopping = 0;
    }

    /// <summary>
    /// Only a response marked as a new user sets the landing URL and the flag. Other responses
    /// leave the values that Reset cleared.
    /// </summary>
    private void HandleNewUser(ClassStatisticsData? data)
    {
        if (data is { IsNewUser: true })
        {
            LandingShowUrl = data.AlgorithmData?.LandingShowUrl;
            IsNewUser = true;
        }
    }

    /// <summary>
    /// Reports the failure with the code in hex, for example 111 as "6F". It then sets the flags
    /// that the stop-failed UI shows.
    /// </summary>
    private void AbnormallyStop(int errorCode)
    {
        EasiObservationCollection.Report("pc_end_finish_failed", "error_code",
            errorCode.ToString("X"));
        IsObservationUnsteady = false;
        ErrorCode = errorCode;
        IsStopFailed = true;
    }

    /// <summary>
    /// Applies the recording-time channel setting for the detected hardware model. Light models
    /// enable an intercept and Flagship or Future models set a camera source. Any other model sends
    /// nothing. HandleSwitchChannelOnStop undoes each case.
    /// </summary>
    private static void HandleSwitchChannelOnStart()
    {
        if (HardwareRecognizer.Gen7ProductModel == Generation7ProductModel.Light)
        {
            Apis.Esb.UdiClient.PostAsync("/v1/source/change/intercept/enable", "{\"enable\":true}");
        }
        else if (HardwareRecognizer.Gen7ProductModel is Generation7ProductModel.Flagship or Generation7ProductModel.Future)
        {
            Apis.Esb.UdiClient.PostAsync("/v1/system/usb/camera/source", "{\"value\":\"PC_FIRST\"}");
        }
    }

    private static void HandleSwitchChannelOnStop()
    {
        if (HardwareRecognizer.Gen7ProductModel == Generation7ProductModel.Light)
        {
            Apis.Esb.UdiClient.PostAsync("/v1/source/change/intercept/enable", "{\"enable\":false}");
        }
        else if (HardwareRecognizer.Gen7ProductModel is Generation7ProductModel.Flagship or Generation7ProductModel.Future)
        {
            Apis.Esb.UdiClient.PostAsync("/v1/system/usb/camera/source", "{\"value\":\"WITH_CHANNEL\"}");
        }
    }

    #endregion

    #region EO Ipc Callback

    /// <summary>
    /// Shared by normal starts and by recovery. A one-second timer drives DurationText, and the
    /// status, the physical light and the channel settings switch to recording. The tip manager is
    /// given the start time, the maximum duration and a callback that calls End.
    /// </summary>
    private void OnObservationStarted(DateTime startTime, int maxDuration)
    {
        _timer = new DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(1)
        };
        _timer.Tick += TimerOnTick;
        _timer.Start();
        ObservationStatus = EasiObservationStatus.Observating;
        PhysicalButtonManager.Instance.TryChangePhysicalLightStatus(PhysicalLightStatus.Observating);
        HandleSwitchChannelOnStart();
        ObservationStarted?.Invoke(this, EventArgs.Empty);
        _courseDurationTipManager = new CourseDurationTipManager(startTime, maxDuration, () =>
        {
            End();
        });
    }

    /// <summary>
    /// Sets the local stopped state, restores the normal light and stops the tip manager. It sends
    /// no IPC, so callers decide whether StopRecord is sent.
    /// </summary>
    private void OnObservationStopped()
    {
        ObservationStatus = EasiObservationStatus.End;
        PhysicalButtonManager.Instance.TryChangePhysicalLightStatus(PhysicalLightStatus.Normal);
        ObservationStopped?.Invoke(this, EventArgs.Empty);
        _courseDurationTipManager?.Stop();
        _courseDurationTipManager = null;
    }

    /// <summary>
    /// Runs on the UI thread. Only the first unhealthy report while not yet unsteady sets the error
    /// and the exception light. Healthy reports change nothing, and the flag is cleared by Reset or
    /// at the end of End.
    /// </summary>
    public void UpdateCoursewareHealthy(EnvironmentHealthInfo info)
    {
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            if (info.Health == false)
            {
                if (!IsObservationUnsteady)
                {
                    Log.Info($"[EasiObservation] {nameof(UpdateCoursewareHealthy)} false {info.Message} {info.ErrorCode}");
                    ErrorCode = info.ErrorCode;
                    IsObservationUnsteady = true;
                    PhysicalButtonManager.Instance.TryChangePhysicalLightStatus(PhysicalLightStatus.Exception);
                    EasiObservationCollection.Report("pc_recording_if_unhealthy");
                }
            }
        });
    }

    /// <summary>
    /// Registered for the launcher's one-key request. End is not awaited, so Logout starts while
    /// StopRecord may still be pending.
    /// </summary>
    private void OnOneKeyOutOfClass(string obj)
    {
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            if (ObservationStatus == EasiObservationStatus.Observating)
            {
                End();
            }

            Logout();
            EasiObservationCollection.Report("pc_end_launcher");
        });
    }

    /// <summary>
    /// Stops locally without sending StopRecord. The timeout report, the stopped state and Reset
    /// are applied on the UI thread.
    /// </summary>
    public void ForceStop()
    {
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            EasiObservationCollection.Report("pc_end_timeout");
            Log.Info("[EasiObservation] ForceStop");
            OnObservationStopped();
            Reset();
        });
    }

    #endregion

    #region Qr Code

    public void RefreshQrCode()
    {
        _ = UpdateQrCodeAsync(false);
    }

    /// <summary>
    /// isTokenExpired chooses between the token-expired page with error code 64 and the plain QR
    /// page. The fetch runs on the thread pool and takes at least 200 ms; for example, a 50 ms
    /// fetch waits another 150 ms so the loading state does not flicker.
    /// </summary>
    private async Task UpdateQrCodeAsync(bool isTokenExpired)
    {
        ErrorCode = isTokenExpired ? 64 : 0;
        LoginStatus = isTokenExpired ? LoginStatus.TokenExpired : LoginStatus.QrCode;
        _lastUserId = string.Empty;
        QrCodeStatus = QrCodeStatus.LoadingQrCode;
        QrCodeImageObject? qrImage = null;
        await Task.Run(async () =>
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            qrImage = await _accountService.GetQrCodePictureAsync(ClientEdition.Current.Properties.EasiObservationAppCode);
            stopwatch.Stop();
            if (stopwatch.ElapsedMilliseconds < 200) await Task.Delay((int)(200 - stopwatch.ElapsedMilliseconds));
        }).ConfigureAwait(true);
        Log.Info($"[EasiObservation] GetQrCodePicture {qrImage?.FilePath}");
        // The code counts as usable only when the returned file exists. Otherwise the QR error
        // state is shown, and no wait is started.
        if (!string.IsNullOrWhiteSpace(qrImage?.FilePath) && File.Exists(qrImage.FilePath))
        {
            QrCodeImage = qrImage.FilePath;
            QrCodeStatus = QrCodeStatus.QrCode;

            // Any earlier wait is cancelled and its handles disposed before new ones are made.
            // Only the newest barcode is waited on.
            if (_cancellationTokenSource != null)
            {
                await _cancellationTokenSource.CancelAsync();
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            if (_manualResetEvent != null)
            {
                _manualResetEvent.Dispose();
                _manualResetEvent = null;
            }

            // The event is created signalled. The barcode is saved before WaitingLogin starts, so
            // state events for this code pass the filter below.
            _manualResetEvent = new ManualResetEvent(true);
            _cancellationTokenSource = new CancellationTokenSource();
            _lastQrBarCode = qrImage.BarCode;
            _accountService.WaitingLogin(qrImage.BarCode, _cancellationTokenSource,
                _manualResetEvent);
        }
        else
        {
            QrCodeStatus = QrCodeStatus.QrCodeError;
        }
    }

    /// <summary>
    /// Events for any barcode other than the current one are dropped. Each accepted state maps to a
    /// QR status; a network exception also sets error code 49. Logined hands off to OnQrLogined
    /// without awaiting it.
    /// </summary>
    private void AccountServiceOnQrCodeStateChanged(object? sender, QrStateInfo e)
    {
        if (e.BarCode != _lastQrBarCode)
        {
            return;
        }

        switch (e.State)
        {
            case QrState.QrCodeScanned:
                QrCodeStatus = QrCodeStatus.QrCodeScanned;
                _hasQrScanned = true;
                break;

            case QrState.NetworkSignalException:
                ErrorCode = 49;
                QrCodeStatus = QrCodeStatus.NetworkError;
                break;

            case QrState.TimedOut:
            case QrState.Error:
                QrCodeStatus = QrCodeStatus.QrCodeError;
                break;

            case QrState.Logined:
                OnQrLogined();
                break;
            case QrState.LoginFailed:
                QrCodeStatus = QrCodeStatus.LoginFailed;
                break;
        }

        // Any accepted state change collapses the enlarged QR image.
        ShowExpandedQrCodeImage = false;
    }

    /// <summary>
    /// Exchanges the QR login token for user info. The UI is then updated on the UI thread. On
    /// success, the view model signs in as this user, clears the blacklist and SSO app id, and
    /// starts recording at once. On failure, _lastUserId is cleared and the QR login-failed state
    /// is shown.
    /// </summary>
    private async Task OnQrLogined()
    {
        Log.Info($"[EasiObservation] OnQrLogined token is not null: {_accountService.QrCodeLoginToken != null}");
        var result = await _accountService.UpdateUserInfo(_accountService.QrCodeLoginToken);
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            if (result)
            {
                UserName = _accountService.UserName;
                UserPhotoUrl = _accountService.UserPhotoUrl;
                LoginStatus = LoginStatus.Logined;
                _lastUserId = _accountService.UserId!;
                _isQrLogin = true;
                _userIdBlacklist = string.Empty;
                _lastAppId = string.Empty;
                _lastSessionId = _accountService.SessionId;
                EasiObservationCollection.Reporter.SetProperties("$tid", _accountService.UserId ?? string.Empty);
                StartObservation();
                EasiObservationCollection.Report("pc_start_qrcode", new Dictionary<string, object>
                {
                    {
                        "qrcode_source", _hasQrScanned ? "EN5" : "WeChat"
                    }
                });
                ServiceExtensions.EnsureGet<EasiObservationConfigurator>(Container.Current).LastUserPhotoUrl =
                    _accountService.UserPhotoUrl;
            }
            else
            {
                _lastUserId = string.Empty;
                QrCodeStatus = QrCodeStatus.LoginFailed;
            }
        });
    }

    #endregion

    #region Duration Timer

    /// <summary>
    /// Holds elapsed time as a DateTime counted up from its default value. StartObservation resets
    /// it to default; recovery sets it to the time already elapsed.
    /// </summary>
    private DateTime _duration;

    private string _durationText = "0";

    public string DurationText
    {
        get => _durationText;
        set => this.RaiseAndSetIfChanged(ref _durationText, value);
    }

    /// <summary>
    /// Each tick adds one second, so the text counts in whole seconds from where _duration started.
    /// </summary>
    private void TimerOnTick(object? sender, EventArgs e)
    {
        _duration = _duration.Add(TimeSpan.FromSeconds(1));
        UpdateDurationText();
    }

    /// <summary>
    /// Under an hour this gives "mm:ss", for example "04:09". From one hour up, the hours are
    /// folded into the minutes; for example, 1 h 5 min 7 s gives "65:07".
    /// </summary>
    private void UpdateDurationText()
    {
        DurationText = _duration.Hour == 0
            ? _duration.ToString("mm:ss")
            : $"{_duration.Hour * 60 + _duration.Minute}:{_duration:ss}";
    }

    /// <summary>
    /// Unhooks the handler and drops the timer, so a stopped timer cannot tick into the next
    /// session.
    /// </summary>
    private void StopTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer.Tick -= TimerOnTick;
            _timer = null;
        }
    }

    #endregion

    #region 一键课堂

    /// <summary>
    /// With the mock setting on, the feature is shown without starting the server. Otherwise the
    /// server must start, and the entry check is retried every 5 seconds until enabled or retries
    /// run out. With retryCount 20 that is at most 21 checks. Reporting setup, recovery and the
    /// launcher handler are applied only when the feature ends up enabled.
    /// </summary>
    public async Task InitializeEasiObservation(int retryCount = 0)
    {
        if (ServiceExtensions.EnsureGet<EasiObservationConfigurator>(Container.Current).OpenAdaptedDeviceMock)
        {
            EasiObservationHelper.NeedShowEasiObservation = true;
        }
        else
        {
            if (!EasiObservationHelper.StartEasiObservationServer(() => IsRecording))
            {
                Log.Warn("[EasiObservation] Start EasiObservationServer Failed!");
                return;
            }

            await CheckEasiObservationEntryByIpc();
            while (!EasiObservationHelper.NeedShowEasiObservation && retryCount > 0)
            {
                await Task.Delay(5000);
                await CheckEasiObservationEntryByIpc();
                retryCount--;
            }
        }

        if (EasiObservationHelper.NeedShowEasiObservation)
        {
            InitEasiObservationInfo();
            // Not awaited. Recovery then either resumes a class or starts the first environment
            // check.
            TryRecoverData();
            Apis.Esb.UdiClient.AddHandler("/v1/seewo/launcher/onekey/outofclass", OnOneKeyOutOfClass);
        }
    }

    private async Task CheckEasiObservationEntryByIpc()
    {
        try
        {
            // Any exception, including a timeout, is swallowed, so the retry loop in
            // InitializeEasiObservation goes on.
            var response = await CheckEntryStatusAsync(30);
            if (response?.Enable is true)
            {
                EasiObservationHelper.NeedShowEasiObservation = true;
                IsLiteTag = response.Tag == "lite";
                Log.Info($"[EasiObservation] 需要显示课堂观察入口, tag：{response.Tag}");
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns null when the service replies without data. A timeout surfaces as an exception to
    /// the caller.
    /// </summary>
    private async Task<CheckEntryStatusData?> CheckEntryStatusAsync(int timeoutSeconds)
    {
        var response = await _ipcClient.GetServerResponseAsync<IpcResponseMessage<CheckEntryStatusData>>("CheckEntryStatus").TimeoutAfter(TimeSpan.FromSeconds(timeoutSeconds));
        return response?.Data;
    }

    /// <summary>
    /// Sets the reporting properties sent with every later report. The client version is set only
    /// when it can be read.
    /// </summary>
    private static void InitEasiObservationInfo()
    {
        EasiObservationCollection.Reporter.SetProperties("sidebar_version", AppInfo.Version);
        EasiObservationCollection.Reporter.SetProperties("device_type", GetDeviceType(HardwareRecognizer.Gen7ProductModel));
        EasiObservationCollection.Reporter.SetProperties("system_environment", Native.OS.Current.ExtraOSInfo.Id);
        if (EasiObservationHelper.TryGetEasiObservationVersion(out var version))
        {
            EasiObservationCollection.Reporter.SetProperties("client_version", version);
        }
        PhysicalButtonManager.Instance.UpdatePhysicalButtonRegisterInfo();
    }

    /// <summary>
    /// Up to five attempts, but only exceptions cause a retry. A reply with no data ends the loop
    /// at once. When data is found, the class is resumed on the UI thread and the first environment
    /// check is skipped. Otherwise the recovery flag is cleared and detection starts.
    /// </summary>
    private async Task TryRecoverData()
    {
        try
        {
            _isInRecovery = true;
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    var response = await _ipcClient.GetServerResponseAsync<IpcResponseMessage<DisasterRecoverySaveInfo>>("GetDisasterRecoverySaveInfo")
                        .TimeoutAfter(TimeSpan.FromSeconds(5));
                    Log.Info($"[EasiObservation] 请求需要恢复的课堂数据,结果：{response?.Success}，数据是否为空：{response?.Data == null}");
                    if (response is { Success: true, Data: not null })
                    {
                        Log.Info($"[EasiObservation] 检测到需要恢复的课堂数据, 课堂数据是否为空：{response.Data?.ClassInfo == null}");
                        await Dispatcher.UIThread.InvokeAsync(() => RecoverDataInternal(response.Data));
                        return;
                    }

                    break;
                }
                catch (Exception e)
                {
                    Log.Error("TryRecoveryData Failed", e);
                }
            }
        }
        finally
        {
            _isInRecovery = false;
        }

        StartFirstEnvironmentCheckAsync();
    }

    /// <summary>
    /// Restores the user from the saved token; the photo falls back to the last one stored in
    /// configuration. Recording is resumed even when the user info cannot be restored.
    /// </summary>
    private async Task RecoverDataInternal(DisasterRecoverySaveInfo data)
    {
        var result = await _accountService.UpdateUserInfo(data.UserInfo.UserToken);
        if (result)
        {
            UserName = _accountService.UserName;
            UserPhotoUrl = _accountService.UserPhotoUrl ??
                           ServiceExtensions.EnsureGet<EasiObservationConfigurator>(Container.Current)
                               .LastUserPhotoUrl;
            LoginStatus = LoginStatus.Logined;
            _lastUserId = _accountService.UserId!;
        }
        else
        {
            Log.Warn(
                $"容灾恢复时，无法获取正确的用户数据 {data.UserInfo.UserId}");
        }

        _isFirstDetecting = false;
        PrepareStatus = PrepareStatus.DeviceDetected;
        // Elapsed time is rebuilt from the saved start time. For example, a class started 90,000
        // ms ago gives a DateTime of 00:01:30, shown as "01:30".
        _duration =
            new DateTime(TimeSpan
                .FromMilliseconds(DateTimeOffset.Now.ToUnixTimeMilliseconds() -
                                  data.ClassInfo.StartUtcTime).Ticks);
        UpdateDurationText();
        OnObservationStarted(DateTimeHelper.GetDateTime(data.ClassInfo.StartUtcTime),
            data.ClassInfo.MaxDuration);
    }

    /// <summary>
    /// Maps the hardware model to the label used for the device_type report property. Null and
    /// unlisted models get the fallback label.
    /// </summary>
    private static string GetDeviceType(Generation7ProductModel? gen7ProductModel)
    {
        return gen7ProductModel switch
        {
            Generation7ProductModel.Combat => "战斗款",
            Generation7ProductModel.Light => "流量款",
            Generation7ProductModel.Flagship => "旗舰款",
            Generation7ProductModel.Future => "未来款",
            _ => "未知机型"
        };
    }

    #endregion

    #region 整套环境检测

    /// <summary>
    /// Maps the service's code: 0 is detected, 1 is partially abnormal and anything else is
    /// abnormal. An unsuccessful reply is also abnormal. A timeout gives abnormal with code 10.
    /// Other exceptions propagate to the caller. The code is stored in _lastEnvironmentErrorCode
    /// for OnVisible.
    /// </summary>
    private async Task<(PrepareStatus Status, int ErrorCode)> CheckEnvironmentAsync()
    {
        var errorCode = 0;
        PrepareStatus status;
        try
        {
            var response =
                await _ipcClient.GetServerResponseAsync<IpcResponseMessage<int>>("CheckEnvironmentAvailability").TimeoutAfter(TimeSpan.FromSeconds(30));
            Log.Info(
                $"[EasiObservation] [IPC] CheckEnvironmentAvailability {response?.Success} {response?.Message} {response?.ErrorCode}");
            if (response is { Success: true })
            {
                status = response.ErrorCode switch
                {
                    0 => PrepareStatus.DeviceDetected,
                    1 => PrepareStatus.DevicePartiallyAbnormal,
                    _ => PrepareStatus.DeviceAbnormal
                };
            }
            else
            {
                status = PrepareStatus.DeviceAbnormal;
            }

            if (status != PrepareStatus.DeviceDetected)
            {
                // The detail code comes from the response data. It falls back to 11 when there is
                // no data, and stays 0 when the device was detected.
                errorCode = response?.Data ?? 11;
            }
        }
        catch (TimeoutException ex)
        {
            Log.Error("[EasiObservation] [IPC] CheckEnvironmentAvailability Timeout", ex);
            status = PrepareStatus.DeviceAbnormal;
            errorCode = 10;
        }

        _lastEnvironmentErrorCode = errorCode;
        return (status, errorCode);
    }

    /// <summary>
    /// Polls every 3 seconds until the device is detected or partially abnormal. Polling stops
    /// early after 120 seconds, or on an abnormal result with code 46 or 47. The last result is
    /// then applied on the UI thread, and sign-in follows only for a usable device.
    /// </summary>
    private async Task StartFirstEnvironmentCheckAsync()
    {
        _isFirstDetecting = true;
        var beginTime = DateTime.Now;
        var (status, errorCode) = await CheckEnvironmentAsync();
        while (status != PrepareStatus.DeviceDetected &&
                status != PrepareStatus.DevicePartiallyAbnormal)
        {
            await Task.Delay(3000);
            // The time limit is checked after the delay and before the next check. The last result
            // before the limit is the one applied.
            if (DateTime.Now - beginTime > TimeSpan.FromSeconds(120)) break;
            (status, errorCode) = await CheckEnvironmentAsync();
            if (status == PrepareStatus.DeviceAbnormal &&
                (errorCode == 46 ||
                 errorCode == 47)) break;
        }

        Dispatcher.UIThread.InvokeAsync(async () =>
        {
            PrepareStatus = status;
            EnvironmentErrorCode = errorCode;
            _isFirstDetecting = false;
            if (PrepareStatus is PrepareStatus.DeviceDetected or PrepareStatus.DevicePartiallyAbnormal)
            {
                await Login();
            }
        });
    }

    #endregion

    #region 登录相关逻辑

    /// <summary>
    /// Does nothing while recording, or on Linux when already signed in. Otherwise it checks the
    /// network, tries SSO with the saved session, and falls back to a QR code. Finally it raises
    /// AccountSwitched when the signed-in user changed or no user is left.
    /// </summary>
    private async Task Login()
    {
        if (ObservationStatus != EasiObservationStatus.Observating && !(OperatingSystem.IsLinux() && LoginStatus == LoginStatus.Logined))
        {
            IsLoading = true;
            // ConfigureAwait(true) keeps the code below on the caller's context while it sets
            // bound properties.
            var available = await NetworkStateHelper.IsConnectedAsync().ConfigureAwait(true);
            // Offline handling goes back to the prepare page with error code 48 and clears the
            // user. Recovery comes only from a later Login or Prepare.
            if (!available)
            {
                ObservationReset?.Invoke(this, EventArgs.Empty);
                EnvironmentErrorCode = 48;
                PrepareStatus = PrepareStatus.NetworkError;
                LoginStatus = LoginStatus.None;
                ObservationStatus = EasiObservationStatus.Prepare;
                IsLoading = false;
                _lastUserId = string.Empty;
            }
            else
            {
                var oldUserId = _lastUserId;
                var userInfo = await Task.Run(() => _accountService.GetSsoUserInfoAsync(_lastSessionId)).ConfigureAwait(true);
                // An SSO user equal to the blacklisted id is refused on Linux. Elsewhere it is
                // still accepted unless its source app is EasiNote5. For example, blacklisted "u1"
                // returned from EasiNote5 falls through to the QR code.
                if (userInfo != null && (!(userInfo.Uid == _userIdBlacklist) || (!OperatingSystem.IsLinux() && userInfo.AppId != "EasiNote5")) && await _accountService.LoginBySsoUserInfoAsync(userInfo).ConfigureAwait(true))
                {
                    IsLoading = false;
                    Log.Info(
                        $"[EasiObservation] Login by SSO! {_accountService.UserName} {_accountService.UserId} {userInfo.SessionId}");
                    // Returning here for the same user keeps the current page and skips the
                    // AccountSwitched check below.
                    if (ObservationStatus == EasiObservationStatus.Observating || _lastUserId == userInfo.Uid)
                    {
                        return;
                    }

                    _isQrLogin = false;
                    QrCodeStatus = QrCodeStatus.None;
                    LoginStatus = LoginStatus.Logined;
                    UserName = _accountService.UserName;
                    UserPhotoUrl = _accountService.UserPhotoUrl;
                    ObservationStatus = EasiObservationStatus.Login;
                    _lastUserId = _accountService.UserId!;
                    _userIdBlacklist = string.Empty;
                    // The SSO session id is stored on the account service so later logouts and
                    // lookups use it.
                    _accountService.SessionId = userInfo.SessionId;
                    EasiObservationCollection.Reporter.SetProperties("$tid", _accountService.UserId ?? string.Empty);
                }
                else
                {
                    IsLoading = false;
                    // A QR code already on screen, or a QR sign-in still active, is left alone so
                    // the page is not reloaded.
                    if (ObservationStatus == EasiObservationStatus.Observating || QrCodeStatus == QrCodeStatus.QrCode ||
                        (_isQrLogin && LoginStatus == LoginStatus.Logined))
                    {
                        return;
                    }

                    LoginStatus = LoginStatus.QrCode;
                    ObservationStatus = EasiObservationStatus.Login;
                    _hasQrScanned = false;
                    _isQrLogin = false;
                    EasiObservationCollection.Reporter.RemoveProperty("$tid");
                    // The token-expired page is shown when SSO returned a non-blacklisted user id
                    // that could not be signed in. For example, SSO user "u2" failing to sign in
                    // shows error code 64.
                    await UpdateQrCodeAsync(!string.IsNullOrEmpty(userInfo?.Uid) && userInfo.Uid != _userIdBlacklist); //如果qq登录过期会切设为该用户内部状态，改为二维码时需要刷新
                }

                // For example, "a" to "b" raises the event, "" to "b" does not, and any case that
                // leaves no user raises it.
                if (string.IsNullOrEmpty(_lastUserId) || (!string.IsNullOrEmpty(oldUserId) && oldUserId != _lastUserId))
                {
                    IsStartFailed = false;
                    AccountSwitched?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }

    #endregion
}
