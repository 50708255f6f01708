// Replacement of SeewoAiServiceClient: the WebSocket connection to the AI service (calls, queries, subscriptions, events).
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Channels;
using SeewoAiServiceClient.Models;

namespace SeewoAiServiceClient;

/// <summary>
/// The WebSocket connection to the AI service. Each message is a JSON text: a request
/// <c>{"id":n,"type":"call","service":s,"method":m,"args":…}</c>, <c>{"id":n,"type":"query","path":[…]}</c> or
/// <c>{"id":n,"type":"subscribe","path":[…],"enable":b}</c> is answered by <c>{"id":n,"code":c,"message":m,"data":…}</c>
/// (code 0 on success); the service pushes <c>{"type":"event","path":[…],"data":…}</c> for the subscribed paths.
/// Once <see cref="ConnectAsync"/> was called, a lost connection is opened again every few seconds.
/// </summary>
public class SeewoAiWebSocketClient
{
    private static readonly string[] Tags = ["WebSocket"];
    private static readonly TimeSpan ReconnectDelay = TimeSpan.FromSeconds(3);
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    private readonly Uri _serviceUri;
    private readonly ISeewoAiLogger _logger;
    private readonly ConcurrentDictionary<long, TaskCompletionSource<JsonElement>> _pendingRequests = new();
    private readonly SemaphoreSlim _sendLock = new(1, 1);
    private readonly Channel<Action> _events = Channel.CreateUnbounded<Action>(new() { SingleReader = true });
    private Task<bool>? _firstConnection;
    private ClientWebSocket? _socket;
    private long _lastRequestId;

    internal SeewoAiWebSocketClient(Uri serviceUri, ISeewoAiLogger logger)
    {
        _serviceUri = serviceUri;
        _logger = logger;
        _ = RaiseEventsAsync();
    }

    /// <summary>
    /// An event the service pushed for a subscription; raised in order, off the receiving thread.
    /// </summary>
    public event EventHandler<SeewoAiServiceEventArgs>? EventReceived;

    internal event EventHandler<ConnectionStatus>? ConnectionStatusChanged;

    /// <summary>
    /// Connects and keeps the connection until <paramref name="cancellationToken"/> is cancelled; returns whether the
    /// first attempt connected.
    /// </summary>
    public Task<bool> ConnectAsync(CancellationToken cancellationToken)
    {
        lock (_pendingRequests)
        {
            if (_firstConnection is null)
            {
                var firstConnection = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                _firstConnection = firstConnection.Task;
                _ = KeepConnectedAsync(firstConnection, cancellationToken);
            }
            return _firstConnection;
        }
    }

    public Task<SeewoAiServiceExecutionResult<T>> SendCallRequestAsync<T>(string service, string method, object args,
        CancellationToken cancellationToken) =>
        SendRequestAsync<T>(new JsonObject
        {
            ["type"] = "call",
            ["service"] = service,
            ["method"] = method,
            ["args"] = JsonSerializer.SerializeToNode(args, args.GetType(), JsonOptions),
        }, cancellationToken);

    public Task<SeewoAiServiceExecutionResult<T>> SendQueryRequestAsync<T>(string[] path,
        CancellationToken cancellationToken) =>
        SendRequestAsync<T>(new JsonObject { ["type"] = "query", ["path"] = ToJson(path) }, cancellationToken);

    /// <summary>
    /// Starts or stops the pushes of the event at <paramref name="path"/> (module, event name).
    /// </summary>
    public async Task<SeewoAiServiceExecutionResult> SubscribeAsync(string[] path, bool enable,
        CancellationToken cancellationToken) =>
        await SendRequestAsync<JsonElement>(
            new JsonObject { ["type"] = "subscribe", ["path"] = ToJson(path), ["enable"] = enable }, cancellationToken);

    private static JsonArray ToJson(string[] path) => new(path.Select(p => (JsonNode?)p).ToArray());

    private async Task<SeewoAiServiceExecutionResult<T>> SendRequestAsync<T>(JsonObject request,
        CancellationToken cancellationToken)
    {
        var socket = _socket;
        if (socket is not { State: WebSocketState.Open })
        {
            return new() { IsSuccess = false, ErrorCode = -1, Message = $"The AI service at {_serviceUri} is not connected." };
        }
        var id = Interlocked.Increment(ref _lastRequestId);
        request["id"] = id;
        var reply = new TaskCompletionSource<JsonElement>(TaskCreationOptions.RunContinuationsAsynchronously);
        _pendingRequests[id] = reply;
        await using var registration = cancellationToken.Register(() => reply.TrySetCanceled(cancellationToken));
        try
        {
            await SendAsync(socket, request.ToJsonString(), cancellationToken);
            var answer = await reply.Task;
            var code = answer.TryGetProperty("code", out var c) && c.ValueKind == JsonValueKind.Number ? c.GetInt32() : 0;
            var result = new SeewoAiServiceExecutionResult<T>
            {
                IsSuccess = code == 0,
                ErrorCode = code,
                Message = answer.TryGetProperty("message", out var m) && m.ValueKind == JsonValueKind.String ? m.GetString() : null,
            };
            if (answer.TryGetProperty("data", out var data))
            {
                try
                {
                    result.Data = data.Deserialize<T>(JsonOptions);
                }
                catch (JsonException e) when (!result.IsSuccess)
                {
                    // An error's data is optional detail; its code and message stand.
                    result.Exception = e;
                }
            }
            return result;
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            _logger.Error(Tags, $"Request {request["type"]} {request["service"] ?? request["path"]} failed.", e);
            return new() { IsSuccess = false, ErrorCode = -1, Message = e.Message, Exception = e };
        }
        finally
        {
            _pendingRequests.TryRemove(id, out _);
        }
    }

    private async Task SendAsync(ClientWebSocket socket, string text, CancellationToken cancellationToken)
    {
        await _sendLock.WaitAsync(cancellationToken);
        try
        {
            await socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, cancellationToken);
        }
        finally
        {
            _sendLock.Release();
        }
    }

    private async Task KeepConnectedAsync(TaskCompletionSource<bool> firstConnection, CancellationToken cancellationToken)
    {
        var failureLogged = false;
        while (!cancellationToken.IsCancellationRequested)
        {
            var socket = new ClientWebSocket();
            try
            {
                await socket.ConnectAsync(_serviceUri, cancellationToken);
                _socket = socket;
                failureLogged = false;
                _logger.Info(Tags, $"Connected to {_serviceUri}.");
                firstConnection.TrySetResult(true);
                _events.Writer.TryWrite(() => ConnectionStatusChanged?.Invoke(this, ConnectionStatus.Connected));
                await ReceiveAsync(socket, cancellationToken);
                _logger.Info(Tags, $"Disconnected from {_serviceUri}.");
            }
            catch (Exception e) when (!cancellationToken.IsCancellationRequested)
            {
                firstConnection.TrySetResult(false);
                if (_socket == socket || !failureLogged)
                {
                    _logger.Error(Tags, $"The connection to {_serviceUri} failed.", e);
                    failureLogged = true;
                }
            }
            catch (OperationCanceledException)
            {
            }
            if (_socket == socket)
            {
                _socket = null;
                foreach (var id in _pendingRequests.Keys)
                {
                    if (_pendingRequests.TryRemove(id, out var reply))
                    {
                        reply.TrySetException(new WebSocketException(WebSocketError.ConnectionClosedPrematurely));
                    }
                }
                _events.Writer.TryWrite(() => ConnectionStatusChanged?.Invoke(this, ConnectionStatus.Disconnected));
            }
            socket.Dispose();
            try
            {
                await Task.Delay(ReconnectDelay, cancellationToken);
            }
            catch (OperationCanceledException)
            {
            }
        }
        firstConnection.TrySetResult(false);
    }

    private async Task ReceiveAsync(ClientWebSocket socket, CancellationToken cancellationToken)
    {
        var buffer = new byte[16 * 1024];
        var message = new MemoryStream();
        while (true)
        {
            var received = await socket.ReceiveAsync(buffer, cancellationToken);
            if (received.MessageType == WebSocketMessageType.Close)
            {
                return;
            }
            message.Write(buffer, 0, received.Count);
            if (!received.EndOfMessage)
            {
                continue;
            }
            using (var json = JsonDocument.Parse(message.ToArray()))
            {
                OnMessage(json.RootElement);
            }
            message.SetLength(0);
        }
    }

    private void OnMessage(JsonElement message)
    {
        if (message.TryGetProperty("type", out var type) && type.GetString() == "event")
        {
            var path = message.GetProperty("path");
            var subEvent = path[path.GetArrayLength() - 1].GetString() ?? "";
            var data = message.TryGetProperty("data", out var d) ? d.GetRawText() : null;
            _events.Writer.TryWrite(() => EventReceived?.Invoke(this, new SeewoAiServiceEventArgs(subEvent, data)));
        }
        else if (message.TryGetProperty("id", out var id) && _pendingRequests.TryRemove(id.GetInt64(), out var reply))
        {
            reply.TrySetResult(message.Clone());
        }
    }

    private async Task RaiseEventsAsync()
    {
        await foreach (var raise in _events.Reader.ReadAllAsync())
        {
            try
            {
                raise();
            }
            catch (Exception e)
            {
                _logger.Error(Tags, "An event handler failed.", e);
            }
        }
    }
}
