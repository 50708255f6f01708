// Replacement of dotnetCampus.Ipc: what a JSON direct-routed handler is told about the message it handles.
namespace dotnetCampus.Ipc.IpcRouteds.DirectRouteds;

/// <summary>
/// The context of one request or notification.
/// </summary>
public class JsonIpcDirectRoutedContext
{
    internal JsonIpcDirectRoutedContext(string peerName)
    {
        PeerName = peerName;
    }

    /// <summary>
    /// The pipe name of the peer that sent the message.
    /// </summary>
    public string PeerName { get; }
}
