using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Apps.PinnedApps.Configs
{
    /// <summary>
    ///  源生成器AOT辅助上下文
    /// </summary>
    [JsonSerializable(typeof(AppIdObject))]
    [JsonSerializable(typeof(GetIconResponse))]
    [JsonSerializable(typeof(PinAppObject))]
    internal partial class PinnedAppsJsonContext : JsonSerializerContext
    {
    }
}
