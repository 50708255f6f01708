// Replacement of SeewoAiServiceClient: a DNS-SD service the AI service discovered.
using System.Text.Json.Serialization;

namespace SeewoAiServiceClient.Models;

/// <summary>
/// A DNS-SD service on the network, such as "_edgeBox._tcp.".
/// </summary>
public class DnsServiceInfo
{
    [JsonPropertyName("type")]
    public string? Type { get; set; }
}
