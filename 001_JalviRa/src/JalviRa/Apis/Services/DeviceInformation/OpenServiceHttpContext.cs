using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.DeviceInformation
{
    [JsonSerializable(typeof(OpenServiceHttp))]
    internal partial class OpenServiceHttpContext : JsonSerializerContext
    {
    }
}
