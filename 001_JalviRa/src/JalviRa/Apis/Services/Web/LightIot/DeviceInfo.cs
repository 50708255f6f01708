/*
 * Holds one device entry from the local IoT proxy, with each property mapped to a JSON key by
 * DataMember. The setters are private and the class has no methods, so values arrive only through
 * deserialization. ConnectState carries the online status as a string.
 */
using System.Runtime.Serialization;

namespace JalviRa.Apis.Services.Web.LightIot;

[DataContract]
public class DeviceInfo
{
    [DataMember(Name = "pid")]
    public string Pid { get; private set; }

    [DataMember(Name = "vid")]
    public string Vid { get; private set; }

    [DataMember(Name = "sid")]
    public string Sid { get; private set; }

    [DataMember(Name = "product")]
    public string Product { get; private set; }

    [DataMember(Name = "productType")]
    public string ProductType { get; private set; }

    [DataMember(Name = "productName")]
    public string ProductName { get; private set; }

    /// <summary>
    /// local: 是否在线(与 1.0 中不同，保持和 sts 一致)
    /// </summary>
    [DataMember(Name = "connect_state")]
    public string ConnectState { get; private set; }

    [DataMember(Name = "deviceGroup")]
    public string DeviceGroup { get; private set; }
}
