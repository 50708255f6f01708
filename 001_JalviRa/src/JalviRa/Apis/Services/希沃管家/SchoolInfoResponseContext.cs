using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.希沃管家
{
    [JsonSerializable(typeof(希沃管家Response<global::JalviRa.Apis.Services.DeviceInformation.SchoolInfo>))]
    internal partial class SchoolInfoResponseContext : JsonSerializerContext
    {
    }
}
