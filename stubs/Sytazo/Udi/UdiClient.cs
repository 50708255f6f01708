// Replacement of Sytazo.Udi (the client of the board's local UDI device daemon), written from its callers in 001 and
// 002: HTTP with JSON bodies to the daemon at UDI_URL (default http://127.0.0.1:17001); pushes arrive as server-sent
// events from /v1/udi/events, one event per push, its type the path and its data the body.
using System.Diagnostics;
using System.Net.Http.Headers;
using System.Net.ServerSentEvents;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Sytazo.Udi;

/// <summary>
/// Client of the local UDI device daemon: GET and POST on host-less paths such as "/v1/device/product/model", and
/// handlers for what the daemon pushes on a path.
/// </summary>
public class UdiClient
{
    private readonly Dictionary<string, List<Action<string>>> _handlers = new();
    private UdiEventStream? _pushes;

    public UdiClient() : this(string.Empty)
    {
    }

    /// <param name="token">Sent as a bearer token with every request when not empty.</param>
    public UdiClient(string token)
    {
        var address = Environment.GetEnvironmentVariable("UDI_URL") is { Length: > 0 } url ? url : "http://127.0.0.1:17001";
        // The daemon is local: never through a proxy.
        Http = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { BaseAddress = new Uri(address.TrimEnd('/') + "/") };
        if (!string.IsNullOrEmpty(token))
        {
            Http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }
    }

    internal HttpClient Http { get; }

    /// <summary>
    /// Posts <paramref name="json"/>; the daemon's response, or null when the daemon can't be reached.
    /// </summary>
    public Task<HttpResponseMessage?> PostAsync(string path, string json, CancellationToken cancellationToken = default)
        => SendAsync(HttpMethod.Post, path, json, cancellationToken);

    /// <summary>
    /// The body of a GET, or null when the daemon can't be reached or answers with an error status.
    /// </summary>
    public async Task<string?> GetStringAsync(string path, CancellationToken cancellationToken = default)
        => await ReadAsync(await SendAsync(HttpMethod.Get, path, null, cancellationToken), cancellationToken);

    /// <summary>
    /// The body of the response to a POST, or null as for <see cref="GetStringAsync"/>.
    /// </summary>
    public async Task<string?> PostStringAsync(string path, string json)
        => await ReadAsync(await SendAsync(HttpMethod.Post, path, json, default), default);

    /// <summary>
    /// The body of a GET as a JSON object; throws when there is none or it is not an object.
    /// </summary>
    public async Task<JsonObject> GetJsonAsync(string path) => ToObject(path, await GetStringAsync(path));

    /// <summary>
    /// Posts <paramref name="body"/> and reads the response as a JSON object; throws as <see cref="GetJsonAsync"/>.
    /// </summary>
    public async Task<JsonObject> PostJsonAsync(string path, JsonObject body)
        => ToObject(path, await PostStringAsync(path, body.ToJsonString()));

    /// <summary>
    /// Calls <paramref name="handler"/> with the body of every push on <paramref name="path"/>. The push stream is open
    /// while any handler is added, and each request waits until it is open, so the pushes that follow a request reach
    /// the handlers added before it.
    /// </summary>
    public void AddHandler(string path, Action<string> handler)
    {
        lock (_handlers)
        {
            if (!_handlers.TryGetValue(path, out var handlers))
            {
                _handlers[path] = handlers = [];
            }
            handlers.Add(handler);
            _pushes ??= new UdiEventStream(Http, "v1/udi/events", OnPush);
        }
    }

    /// <summary>
    /// Removes one registration of <paramref name="handler"/> (compared as delegates) from <paramref name="path"/>.
    /// </summary>
    public void RemoveHandler(string path, Action<string> handler)
    {
        lock (_handlers)
        {
            if (_handlers.TryGetValue(path, out var handlers) && handlers.Remove(handler) && handlers.Count == 0)
            {
                _handlers.Remove(path);
            }
            if (_handlers.Count == 0 && _pushes is { } pushes)
            {
                _pushes = null;
                pushes.Stop();
            }
        }
    }

    private void OnPush(SseItem<string> item)
    {
        Action<string>[] handlers;
        lock (_handlers)
        {
            handlers = _handlers.TryGetValue(item.EventType, out var list) ? [.. list] : [];
        }
        foreach (var handler in handlers)
        {
            try
            {
                handler(item.Data);
            }
            catch (Exception e)
            {
                // One failing handler must not end the stream for the others.
                Trace.TraceError($"[UDIClient] handler of {item.EventType} failed: {e}");
            }
        }
    }

    private async Task<HttpResponseMessage?> SendAsync(HttpMethod method, string path, string? json,
        CancellationToken cancellationToken)
    {
        if (_pushes is { } pushes)
        {
            await pushes.WaitOpenAsync();
        }
        using var request = new HttpRequestMessage(method, path.TrimStart('/'));
        if (json != null)
        {
            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
        }
        try
        {
            return await Http.SendAsync(request, cancellationToken);
        }
        catch (HttpRequestException)
        {
            return null;
        }
    }

    private static async Task<string?> ReadAsync(HttpResponseMessage? response, CancellationToken cancellationToken)
    {
        using (response)
        {
            return response is { IsSuccessStatusCode: true }
                ? await response.Content.ReadAsStringAsync(cancellationToken)
                : null;
        }
    }

    private static JsonObject ToObject(string path, string? json) =>
        JsonNode.Parse(json ?? throw new HttpRequestException($"UDI {path}: no answer")) as JsonObject
        ?? throw new JsonException($"UDI {path}: the answer is not a JSON object");
}
