// Replacement of SeewoAiServiceClient: the logger the client writes through.
namespace SeewoAiServiceClient;

/// <summary>
/// Receives the client's log entries, each with tags that name its part (for example "WebSocket").
/// </summary>
public interface ISeewoAiLogger
{
    void Error(string[] tags, string message);

    void Error(string[] tags, string message, Exception exception);

    void Info(string[] tags, string message);
}
