namespace JalviRa.UI.SideBars.ViewModels.EasiObservation;

/// <summary>
/// 课堂助手物理按键的指示灯状态，即 UDI controlLight 接口的 lightStatus 值。
/// 非 <see cref="Normal"/> 的状态需要持续发送心跳。
/// </summary>
public static class PhysicalLightStatus
{
    /// <summary>
    /// 正常（未在采集）
    /// </summary>
    public const int Normal = 0;

    /// <summary>
    /// 正在采集
    /// </summary>
    public const int Observating = 1;

    /// <summary>
    /// 采集异常
    /// </summary>
    public const int Exception = 2;
}
