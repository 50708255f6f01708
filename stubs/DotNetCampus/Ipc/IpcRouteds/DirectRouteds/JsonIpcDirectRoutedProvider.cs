// Replacement of dotnetCampus.Ipc: JSON requests and notifications routed by path between peers.
using dotnetCampus.Ipc.Context;
using dotnetCampus.Ipc.Pipes;
using dotnetCampus.Ipc.Utils.Logging;
using Newtonsoft.Json.Linq;

namespace dotnetCampus.Ipc.IpcRouteds.DirectRouteds;

/// <summary>
/// Handles the requests and notifications that peers send to a path, and connects to peers to send them some.
/// Handlers are registered before <see cref="StartServer"/>; requests run concurrently, notifications in the order
/// they arrive.
/// </summary>
public class JsonIpcDirectRoutedProvider
{
    private readonly Dictionary<string, Func<JToken?, JsonIpcDirectRoutedContext, Task<JToken?>>> _requestHandlers = new();
    private readonly Dictionary<string, Action<JToken?, JsonIpcDirectRoutedContext>> _notifyHandlers = new();

    public JsonIpcDirectRoutedProvider(string? pipeName = null, IpcConfiguration? ipcConfiguration = null)
        : this(new IpcProvider(pipeName, ipcConfiguration))
    {
    }

    public JsonIpcDirectRoutedProvider(IpcProvider ipcProvider)
    {
        IpcProvider = ipcProvider;
        ipcProvider.MessageReceived += OnMessageReceived;
    }

    public IpcProvider IpcProvider { get; }

    public void StartServer() => IpcProvider.StartServer();

    public void AddRequestHandler<TRequest, TResponse>(string routedPath,
        Func<TRequest, JsonIpcDirectRoutedContext, Task<TResponse>> handler)
    {
        _requestHandlers[routedPath] = async (body, context) => ToJson(await handler(FromJson<TRequest>(body)!, context));
    }

    public void AddRequestHandler<TRequest, TResponse>(string routedPath, Func<TRequest, Task<TResponse>> handler) =>
        AddRequestHandler<TRequest, TResponse>(routedPath, (request, _) => handler(request));

    public void AddNotifyHandler<T>(string routedPath, Action<T, JsonIpcDirectRoutedContext> handler)
    {
        _notifyHandlers[routedPath] = (body, context) => handler(FromJson<T>(body)!, context);
    }

    public void AddNotifyHandler<T>(string routedPath, Action<T> handler) =>
        AddNotifyHandler<T>(routedPath, (message, _) => handler(message));

    /// <summary>
    /// Connects to the peer that serves <paramref name="serverPeerName"/>, or reuses the connection it opened to this one;
    /// waits until that peer serves its name.
    /// </summary>
    public async Task<JsonIpcDirectRoutedClientProxy> GetAndConnectClientAsync(string serverPeerName) =>
        new(await IpcProvider.GetOrConnectPeerAsync(serverPeerName));

    internal static JToken? ToJson(object? value) => value is null ? null : JToken.FromObject(value);

    internal static T? FromJson<T>(JToken? json) => json is null || json.Type == JTokenType.Null ? default : json.ToObject<T>();

    private void OnMessageReceived(IpcPeer peer, JObject message)
    {
        var path = message.Value<string>("path") ?? "";
        var context = new JsonIpcDirectRoutedContext(peer.PeerName);
        if (message.Value<string>("kind") == "request")
        {
            _ = HandleRequestAsync(peer, message.Value<long>("id"), path, message["body"], context);
        }
        else if (_notifyHandlers.TryGetValue(path, out var notifyHandler))
        {
            try
            {
                notifyHandler(message["body"], context);
            }
            catch (Exception e)
            {
                IpcProvider.Logger.Write(LogLevel.Error, $"Notification {path} from {peer.PeerName} failed.", e);
            }
        }
        else
        {
            IpcProvider.Logger.Write(LogLevel.Warning, $"No handler for notification {path} from {peer.PeerName}.");
        }
    }

    private async Task HandleRequestAsync(IpcPeer peer, long id, string path, JToken? body,
        JsonIpcDirectRoutedContext context)
    {
        JToken? response = null;
        string? error = null;
        if (_requestHandlers.TryGetValue(path, out var requestHandler))
        {
            try
            {
                response = await requestHandler(body, context);
            }
            catch (Exception e)
            {
                IpcProvider.Logger.Write(LogLevel.Error, $"Request {path} from {peer.PeerName} failed.", e);
                error = e.Message;
            }
        }
        else
        {
            error = $"{IpcProvider.PipeName} has no handler for {path}.";
        }
        try
        {
            await peer.RespondAsync(id, response, error);
        }
        catch (IOException e)
        {
            IpcProvider.Logger.Write(LogLevel.Warning, $"The response to {path} did not reach {peer.PeerName}.", e);
        }
    }
}
