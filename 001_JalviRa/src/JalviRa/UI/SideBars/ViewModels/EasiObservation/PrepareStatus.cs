using System.Runtime.CompilerServices;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using JalviRa.Utils;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation;

/// <summary>
/// 准备状态
/// </summary>
public enum PrepareStatus
{
    /// <summary>
    /// 设备检测中
    /// </summary>
    DeviceDetecting = 1,

    /// <summary>
    /// 设备检测完成
    /// </summary>
    DeviceDetected = 2,

    /// <summary>
    /// 设备存在部分异常
    /// </summary>
    DevicePartiallyAbnormal = 4,

    /// <summary>
    /// 设备全部异常
    /// </summary>
    DeviceAbnormal = 8,

    /// <summary>
    /// 网络错误
    /// </summary>
    NetworkError = 16,
};
