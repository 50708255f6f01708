/*
 * Reply envelope for IPC calls: a success flag, error code and message. The generic subclass adds
 * a typed Data payload.
 */
using Newtonsoft.Json;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation.Models;

public class IpcResponseMessage
{
    [JsonProperty]
    public bool Success { get; set; }

    [JsonProperty]
    public int ErrorCode { get; set; }

    [JsonProperty]
    public string? Message { get; set; }
}

public class IpcResponseMessage<TContent> : IpcResponseMessage
{
    [JsonProperty]
    public TContent? Data { get; set; }
}
