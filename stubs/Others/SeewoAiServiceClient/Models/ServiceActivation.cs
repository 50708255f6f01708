// Replacement of SeewoAiServiceClient: the requests and answers of the service activation calls.
using System.Text.Json.Serialization;

namespace SeewoAiServiceClient.Models;

/// <summary>
/// Asks for the activation status of one service.
/// </summary>
public class GetServiceActivationStatusRequest
{
    [JsonPropertyName("appId")]
    public string? AppId { get; set; }

    [JsonPropertyName("serviceId")]
    public string? ServiceId { get; set; }
}

/// <summary>
/// Activates one service with an activation code.
/// </summary>
public class ActivateServiceRequest
{
    [JsonPropertyName("appId")]
    public string? AppId { get; set; }

    [JsonPropertyName("serviceId")]
    public string? ServiceId { get; set; }

    [JsonPropertyName("activationCode")]
    public string? ActivationCode { get; set; }
}

/// <summary>
/// The activation status of one service.
/// </summary>
public class ServiceActivationStatus
{
    [JsonPropertyName("activated")]
    public bool Activated { get; set; }

    /// <summary>
    /// The licence record, or null when the service was never activated.
    /// </summary>
    [JsonPropertyName("activationInfo")]
    public ActivationInfo? ActivationInfo { get; set; }
}

/// <summary>
/// A licence record: its status ("EFFICIENT" while valid, "EXPIRED" after) and its start and end times.
/// </summary>
public class ActivationInfo
{
    [JsonPropertyName("activationStatus")]
    public string? ActivationStatus { get; set; }

    [JsonPropertyName("activationTime")]
    public string? ActivationTime { get; set; }

    [JsonPropertyName("failureTime")]
    public string? FailureTime { get; set; }

    /// <summary>
    /// Whether the licence is valid now.
    /// </summary>
    public bool IsActive() => ActivationStatus == "EFFICIENT";
}

/// <summary>
/// The answer to an activation.
/// </summary>
public class ActivateServiceResult
{
    [JsonPropertyName("activationInfo")]
    public ActivationInfo? ActivationInfo { get; set; }
}
