using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Apps.PinnedApps.Configs;

/// <summary>
/// The pinned list as UDI's /v1/touchmenu/app/fixed holds it: the app ids in their order.
/// </summary>
internal class PinAppObject
{
    [JsonPropertyName("apps")]
    public List<string> Apps { get; init; } = [];
}
