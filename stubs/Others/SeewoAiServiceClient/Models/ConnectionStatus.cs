// Replacement of SeewoAiServiceClient: the state of the connection to the AI service.
namespace SeewoAiServiceClient.Models;

/// <summary>
/// The state of the WebSocket connection to the AI service.
/// </summary>
public enum ConnectionStatus
{
    Disconnected,
    Connected,
}
