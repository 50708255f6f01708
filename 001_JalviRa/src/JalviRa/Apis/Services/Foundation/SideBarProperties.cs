using JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.Apis.Services.Foundation;

/// <summary>
/// 侧边栏自己的上报公共属性：设备 ID（启动后从 UDI 读取）和设备所属学校（学校信息读到后写入）。
/// </summary>
public class SideBarProperties
{
    /// <summary>
    /// 全局唯一的实例。
    /// </summary>
    public static SideBarProperties Instance { get; } = new();

    private SideBarProperties()
    {
        DeviceIfpId = new CommonProperty("device_ifp_id", "", ReadDeviceIfpIdAsync());
    }

    /// <summary>
    /// 大屏设备 ID；读到之前为空字符串。
    /// </summary>
    public CommonProperty DeviceIfpId { get; }

    /// <summary>
    /// 设备绑定的学校名称；没有绑定时为空字符串。
    /// </summary>
    public CommonProperty? DeviceSchoolName { get; } = new("device_school_name", "");

    /// <summary>
    /// 设备绑定的学校代码；没有绑定时为空字符串。
    /// </summary>
    public CommonProperty? DeviceSchoolCode { get; } = new("device_school_code", "");

    /// <summary>
    /// 所有属性，交给 <see cref="InfoCollectionBuilder.AddCommonEventProperties(IReadOnlyList{CommonProperty})"/>。
    /// </summary>
    public IReadOnlyList<CommonProperty> GetCommonProperties() => [DeviceIfpId, DeviceSchoolName!, DeviceSchoolCode!];

    private static async Task<object?> ReadDeviceIfpIdAsync()
    {
        var deviceInfo = await Esb.UdiClient.GetJsonAsync("/v1/seewo/ifp/deviceinfo").ConfigureAwait(false);
        return deviceInfo["device_pc_id"]?.GetValue<string>() ?? "";
    }
}
