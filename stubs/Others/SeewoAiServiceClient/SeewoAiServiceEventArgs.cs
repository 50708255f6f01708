// Replacement of SeewoAiServiceClient: the arguments of the AI service's events.
using SeewoAiServiceClient.Models;

namespace SeewoAiServiceClient;

/// <summary>
/// An event that the AI service pushed for a subscription.
/// </summary>
public class SeewoAiServiceEventArgs : EventArgs
{
    public SeewoAiServiceEventArgs(string subEvent, string? jsonData)
    {
        SubEvent = subEvent;
        JsonData = jsonData;
    }

    /// <summary>
    /// The event's name, the last part of the subscribed path (for example "ClassStarted").
    /// </summary>
    public string SubEvent { get; }

    /// <summary>
    /// The event's data as JSON text.
    /// </summary>
    public string? JsonData { get; }
}

public class SeewoAiServiceConnectionStatusChangedEventArgs : EventArgs
{
    public SeewoAiServiceConnectionStatusChangedEventArgs(ConnectionStatus status)
    {
        Status = status;
    }

    public ConnectionStatus Status { get; }
}

public class CCSAgentChangedEventArgs : EventArgs
{
    public CCSAgentChangedEventArgs(CCSAgentInfo? newAgent)
    {
        NewAgent = newAgent;
    }

    /// <summary>
    /// The agent now in use, or null when the computing device went away.
    /// </summary>
    public CCSAgentInfo? NewAgent { get; }
}
