// Replacement of SeewoAiServiceClient: the CCS agent of the AI computing device, as the service reports it.
using System.Text.Json.Serialization;

namespace SeewoAiServiceClient.Models;

/// <summary>
/// The CCS agent of the computing device the service found; its HTTP endpoints are under <see cref="GetServiceUri"/>.
/// </summary>
public class CCSAgentInfo
{
    [JsonPropertyName("name")]
    public string? Name { get; set; }

    /// <summary>
    /// The agent's IP address.
    /// </summary>
    [JsonPropertyName("address")]
    public string? Address { get; set; }

    [JsonPropertyName("port")]
    public int Port { get; set; }

    /// <summary>
    /// The agent's announced properties, such as "sn" and "msn".
    /// </summary>
    [JsonPropertyName("properties")]
    public List<CCSAgentProperty>? Properties { get; set; }

    /// <summary>
    /// The base address of the agent's HTTP endpoints, ending with a slash.
    /// </summary>
    public Uri GetServiceUri() => new UriBuilder(Uri.UriSchemeHttp, Address ?? "", Port, "/").Uri;
}

/// <summary>
/// One announced property of a CCS agent.
/// </summary>
public class CCSAgentProperty
{
    [JsonPropertyName("key")]
    public string Key { get; set; } = "";

    [JsonPropertyName("value")]
    public string? Value { get; set; }
}
