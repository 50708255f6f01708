/*
 * Newtonsoft-mapped payload holding an enable flag and an optional tag string.
 */
using Newtonsoft.Json;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation.Models;
public class CheckEntryStatusData
{
    [JsonProperty("enable")]
    public bool Enable { get; set; }

    [JsonProperty("tag")]
    public string? Tag { get; set; }
}
