// Replacement of dotnetCampus.Ipc: sends JSON requests and notifications to one connected peer.
using dotnetCampus.Ipc.Pipes;
using Newtonsoft.Json.Linq;

namespace dotnetCampus.Ipc.IpcRouteds.DirectRouteds;

/// <summary>
/// A connected peer, as <see cref="JsonIpcDirectRoutedProvider.GetAndConnectClientAsync"/> returns it. Objects travel
/// as JSON (Newtonsoft.Json, so the models' <c>[JsonProperty]</c> names apply).
/// </summary>
public class JsonIpcDirectRoutedClientProxy
{
    private readonly IpcPeer _peer;

    internal JsonIpcDirectRoutedClientProxy(IpcPeer peer)
    {
        _peer = peer;
    }

    /// <summary>
    /// Sends a request without a body to <paramref name="routedPath"/> and returns the peer's response.
    /// </summary>
    public Task<TResponse?> GetResponseAsync<TResponse>(string routedPath) => GetResponseAsync<TResponse>(routedPath, null);

    /// <summary>
    /// Sends <paramref name="obj"/> to <paramref name="routedPath"/> and returns the peer's response.
    /// </summary>
    public async Task<TResponse?> GetResponseAsync<TResponse>(string routedPath, object? obj)
    {
        var response = await _peer.RequestAsync(routedPath, JsonIpcDirectRoutedProvider.ToJson(obj));
        return JsonIpcDirectRoutedProvider.FromJson<TResponse>(response);
    }

    /// <summary>
    /// Sends <paramref name="obj"/> as a notification to <paramref name="routedPath"/>; nothing is answered.
    /// </summary>
    public Task NotifyAsync(string routedPath, object? obj) =>
        _peer.NotifyAsync(routedPath, JsonIpcDirectRoutedProvider.ToJson(obj));
}
