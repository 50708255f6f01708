/*
 * Request body carrying a token and user id, under unnamed keys "Token" and "UserId".
 */
using Newtonsoft.Json;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation.Models;

public class StartRecordArgument
{
    [JsonProperty]
    public string? Token { get; set; }

    [JsonProperty]
    public string? UserId { get; set; }
}
