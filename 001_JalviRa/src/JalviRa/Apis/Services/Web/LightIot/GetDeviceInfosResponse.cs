/*
 * Envelope for the HTTP device-list reply: a string code, a message, and the devices under data.
 */
using System.Runtime.Serialization;

namespace JalviRa.Apis.Services.Web.LightIot;

[DataContract]
public class GetDeviceInfosResponse
{
    [DataMember(Name = "code")]
    public string Code { get; set; }

    [DataMember(Name = "message")]
    public string Message { get; set; }

    [DataMember(Name = "data")]
    public DeviceList Data { get; set; }
}
