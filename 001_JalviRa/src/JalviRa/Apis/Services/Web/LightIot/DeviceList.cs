/*
 * Wraps the device array found under the iot_subs key.
 */
using System.Runtime.Serialization;

namespace JalviRa.Apis.Services.Web.LightIot;

/// <summary>
/// iOT设备列表
/// </summary>
[DataContract]
public class DeviceList
{
    [DataMember(Name = "iot_subs")]
    public DeviceInfo[] Devices { get; set; }
}
