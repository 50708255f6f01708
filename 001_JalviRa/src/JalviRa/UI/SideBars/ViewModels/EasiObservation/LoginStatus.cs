using System.Runtime.CompilerServices;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using JalviRa.Utils;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation;

/// <summary>
/// 登录状态
/// </summary>
public enum LoginStatus
{
    /// <summary>
    /// 准备状态
    /// </summary>
    None = 0,

    /// <summary>
    /// 登录成功
    /// </summary>
    Logined = 1,

    /// <summary>
    /// 二维码有效
    /// </summary>
    QrCode = 2,

    /// <summary>
    /// Token 过期
    /// </summary>
    TokenExpired = 4,
};
