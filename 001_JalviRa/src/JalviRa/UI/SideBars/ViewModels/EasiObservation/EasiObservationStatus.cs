using System.Runtime.CompilerServices;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using JalviRa.Utils;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation;

/// <summary>
/// 希沃观察状态
/// </summary>
public enum EasiObservationStatus
{
    /// <summary>
    /// 准备
    /// </summary>
    Prepare = 1,

    /// <summary>
    /// 登录
    /// </summary>
    Login = 2,

    /// <summary>
    /// 正在观测
    /// </summary>
    Observating = 4,

    /// <summary>
    /// 结束
    /// </summary>
    End = 8,
};
