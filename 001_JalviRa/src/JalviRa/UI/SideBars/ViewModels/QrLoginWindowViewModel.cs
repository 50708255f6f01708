/*
 * Drives a QR-code login. LoadQrCodeAsync fetches a QR picture from the account service, shows its
 * file path and starts the service waiting for a scan of that bar code. State events from the
 * service are filtered to the latest bar code and mapped onto QrCodeStatus. A successful login is
 * raised as Logined, after which the UI calls UpdateUserInfoAsync. Each load replaces the previous
 * wait's cancellation source and reset event, and Dispose unsubscribes and releases them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Account;
using JalviRa.Framework.Mvvm;
using System.IO;
using JalviRa.UI.SideBars.ViewModels.EasiObservation;
using ReactiveUI;

namespace JalviRa.UI.SideBars.ViewModels;

public class QrLoginWindowViewModel : ServiceViewModel
{
    /// <summary>
    /// 二维码图片路径
    /// </summary>
    private string? _qrCodeImage;

    /// <summary>
    /// 二维码登录的状态
    /// </summary>
    private QrCodeStatus _qrCodeStatus;


    /// <summary>
    /// 二维码登录队列锁
    /// </summary>
    private ManualResetEvent? _manualResetEvent;
    
    /// <summary>
    /// Cancels the service's wait for the current bar code; replaced on every successful load and
    /// cleared by Dispose.
    /// </summary>
    private CancellationTokenSource? _cancellationTokenSource;

    /// <summary>
    /// 账户服务
    /// </summary>
    private readonly IAccountService _accountService = Container.Current.EnsureGet<IAccountService>();

    /// <summary>
    /// 上一次申请的bar code, 防止错乱
    /// </summary>
    private string _lastBarCode = string.Empty;

    public QrLoginWindowViewModel()
    {
        _accountService.QrCodeStateChanged += AccountServiceOnQrCodeStateChanged;
    }

    private void AccountServiceOnQrCodeStateChanged(object? sender, QrStateInfo info)
    {
        // Events for an earlier bar code are dropped, so a late result from a replaced QR code
        // cannot overwrite the status of the one now shown.
        if (info.BarCode != _lastBarCode)
        {
            return;
        }
        
        switch (info.State)
        {
            case Sytazo.Net.WebServices.Account.Seewo.QrCode.QrState.ServerError:
                QrCodeStatus = QrCodeStatus.NetworkError;
                break;
            case Sytazo.Net.WebServices.Account.Seewo.QrCode.QrState.QrCodeError:
            case Sytazo.Net.WebServices.Account.Seewo.QrCode.QrState.QrCodeUnValid:
                QrCodeStatus = QrCodeStatus.QrCodeError;
                break;
            case Sytazo.Net.WebServices.Account.Seewo.QrCode.QrState.ScanSuccess:
                QrCodeStatus = QrCodeStatus.QrCodeScanned;
                break;
            case Sytazo.Net.WebServices.Account.Seewo.QrCode.QrState.LoginFailed:
                QrCodeStatus = QrCodeStatus.LoginFailed;
                break;
            // Success leaves QrCodeStatus unchanged and only raises Logined; any state not listed
            // here also leaves the status as it was.
            case Sytazo.Net.WebServices.Account.Seewo.QrCode.QrState.LoginSuccess:
                Logined?.Invoke(this, EventArgs.Empty);
                break;
        }
    }

    public event EventHandler? Logined;

    /// <summary>
    /// Every path that does not reach an existing file falls through to QrCodeError: null info, a
    /// blank path, a missing file or an exception.
    /// </summary>
    public async Task LoadQrCodeAsync()
    {
        QrCodeStatus = QrCodeStatus.LoadingQrCode;

        try
        {
            var codeInfo = await _accountService.GetQrCodePictureAsync("SeewoLauncher");

            if (!string.IsNullOrWhiteSpace(codeInfo?.FilePath))
            {
                if (File.Exists(codeInfo?.FilePath))
                {
                    QrCodeImage = codeInfo.FilePath;
                    QrCodeStatus = QrCodeStatus.QrCode;
                    
                    // The previous wait is cancelled and its objects released before new ones are
                    // created, so at most one wait is held by this view model.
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
                    
                    _manualResetEvent = new ManualResetEvent(true);

                    _cancellationTokenSource = new CancellationTokenSource();
                    // Set before WaitingLogin starts, so state events for the new code already
                    // pass the filter in the handler.
                    _lastBarCode = codeInfo.BarCode;
                    _accountService.WaitingLogin(codeInfo.BarCode, _cancellationTokenSource, _manualResetEvent);
                    return;
                }
            }
        }
        catch (Exception e)
        {
            Log.Error("LoadQrCodeAsync failed",  e);
        }
        
        
        QrCodeStatus = QrCodeStatus.QrCodeError;
    }

    /// <summary>
    /// 在处理登录事件的时候, UI 需要获取当前登录状态, 调用此方法获取
    /// </summary>
    public async Task<bool> UpdateUserInfoAsync()
    {
        try
        {
            // Uses the login token the service holds from the QR flow; any exception is logged and
            // reported as false.
            return await _accountService.UpdateUserInfo(_accountService.QrCodeLoginToken);
        }
        catch (Exception e)
        {
            Log.Error("UpdateUserInfoAsync failed", e);
            return false;
        }
    }

    /// <summary>
    /// Unsubscribing first stops further state events from reaching this instance; then the wait is
    /// cancelled and its objects are released. A second call finds both fields null and does
    /// nothing beyond the unsubscribe.
    /// </summary>
    public void Dispose()
    {
        _accountService.QrCodeStateChanged -= AccountServiceOnQrCodeStateChanged;
        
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
    }

    /// <summary>
    /// 二维码图片路径
    /// </summary>
    public string? QrCodeImage
    {
        get => _qrCodeImage;
        set => this.RaiseAndSetIfChanged(ref _qrCodeImage, value);
    }

    /// <summary>
    /// 二维码登录的状态
    /// </summary>
    public QrCodeStatus QrCodeStatus
    {
        get => _qrCodeStatus;
        set => this.RaiseAndSetIfChanged(ref _qrCodeStatus, value);
    }
}
