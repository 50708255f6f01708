using System.Runtime.CompilerServices;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using JalviRa.Utils;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation;

/// <summary>
/// 二维码状态
/// </summary>
public enum QrCodeStatus
{
    /// <summary>
    /// 未知状态
    /// </summary>
    None = 0,

    /// <summary>
    /// 正在加载二维码
    /// </summary>
    LoadingQrCode = 1,

    /// <summary>
    /// 正常状态
    /// </summary>
    QrCode = 2,

    /// <summary>
    /// 二维码异常
    /// </summary>
    QrCodeError = 4,

    /// <summary>
    /// 二维码已扫描
    /// </summary>
    QrCodeScanned = 8,

    /// <summary>
    /// 登录失败
    /// </summary>
    LoginFailed = 16,

    /// <summary>
    /// 网络异常
    /// </summary>
    NetworkError = 32,
};
