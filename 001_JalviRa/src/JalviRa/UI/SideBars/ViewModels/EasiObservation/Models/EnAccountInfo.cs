/*
 * Unnamed JsonProperty attributes keep the keys "Uid" and "LoginTime".
 */
using Newtonsoft.Json;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation.Models;

public class EnAccountInfo
{
    [JsonProperty]
    public string? Uid { get; set; }

    [JsonProperty]
    public long LoginTime { get; set; }
}
