using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Apps.InstalledApps
{
    [JsonSerializable(typeof(DesktopFiles))]
    [JsonSerializable(typeof(InstalledAppInfo))]
    [JsonSerializable(typeof(ImmutableArray<InstalledAppInfo>))]
    public partial class InstalledAppInfoJsonContext : JsonSerializerContext
    {
    }
}
