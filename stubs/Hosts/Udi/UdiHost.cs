// Stand-in for the board's local UDI device daemon, not the real one: HTTP on loopback, state in memory. A GET on a
// path answers what the last POST on it set, else the device fact under "udi" in device.json, else 404; a POST that
// changes a path's state pushes the new body to the handlers of that path. Pushes go out as server-sent events on
// GET /v1/udi/events (type: the path, data: the body). Services name their routes in GET
// /v1/udi/service/requests?route=...; requests for those routes go out on that stream (type: the path, id, data) and
// come back with POST /v1/udi/service/response/{id}. The OTA paths are answered by UdiOtaAgent. For tests and people:
// POST /standin/push/{path} sets the path's state and pushes the body; POST /standin/request/{path} sends the body as a
// service request and answers with the service's response (404: no service serves the path; 504: no answer in 10 s).
using System.Collections.Concurrent;
using System.Net;
using System.Net.ServerSentEvents;
using System.Text.Json.Nodes;
using System.Threading.Channels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using JalviRa.Hosts.Web;

namespace JalviRa.Hosts.Udi;

/// <summary>
/// Stand-in of the local UDI device daemon on 127.0.0.1:<c>port</c> (0: any free port, see <see cref="Address"/>).
/// </summary>
public sealed class UdiHost(int port = 17001) : IStandInHost
{
    private const string ControlPush = "/standin/push";
    private const string ControlRequest = "/standin/request";
    private const string ServiceResponse = "/v1/udi/service/response/";

    private readonly ConcurrentDictionary<string, string> _state = new();
    /// <summary>
    /// The open event streams: the push streams (no routes) and the service streams (their routes).
    /// </summary>
    private readonly List<(string[]? Routes, Channel<SseItem<string>> Events)> _streams = [];
    private readonly ConcurrentDictionary<string, TaskCompletionSource<string>> _pendingRequests = new();
    private JsonObject _facts = new();
    private UdiOtaAgent? _ota;
    private WebApplication? _app;
    private int _lastRequestId;

    /// <summary>
    /// The address it serves, e.g. http://127.0.0.1:17001 (what UDI_URL names).
    /// </summary>
    public Uri Address { get; private set; } = null!;

    public async Task StartAsync(HostContext context, CancellationToken cancellationToken)
    {
        _facts = context.Device["udi"]?.AsObject() ?? new JsonObject();
        _ota = new UdiOtaAgent(context.Device["ota"]?.AsObject() ?? new JsonObject(), Push);
        var builder = WebServicesHost.CreateBuilder();
        builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
        _app = builder.Build();
        _app.Run(HandleAsync);
        await _app.StartAsync(cancellationToken);
        Address = new Uri(_app.Urls.Single());
    }

    private async Task HandleAsync(HttpContext http)
    {
        var path = http.Request.Path.Value ?? "/";
        if (HttpMethods.IsGet(http.Request.Method))
        {
            var state = StateOf(path);
            await (path switch
            {
                "/v1/udi/events" => StreamAsync(http, null),
                "/v1/udi/service/requests" => StreamAsync(http, http.Request.Query["route"].ToArray()!),
                _ => WriteAsync(http, state != null ? 200 : 404, state ?? ""),
            });
            return;
        }
        if (!HttpMethods.IsPost(http.Request.Method))
        {
            http.Response.StatusCode = StatusCodes.Status405MethodNotAllowed;
            return;
        }

        var body = await new StreamReader(http.Request.Body).ReadToEndAsync();
        if (path.StartsWith(ServiceResponse, StringComparison.Ordinal))
        {
            var found = _pendingRequests.TryGetValue(path[ServiceResponse.Length..], out var pending);
            pending?.TrySetResult(body);
            await WriteAsync(http, found ? 200 : 404, "");
        }
        else if (path.StartsWith(ControlPush + "/", StringComparison.Ordinal))
        {
            _state[path[ControlPush.Length..]] = body;
            Push(path[ControlPush.Length..], body);
            await WriteAsync(http, 200, "");
        }
        else if (path.StartsWith(ControlRequest + "/", StringComparison.Ordinal))
        {
            var (status, response) = await RequestAsync(path[ControlRequest.Length..], body);
            await WriteAsync(http, status, response);
        }
        else if (_ota!.TryStart(path))
        {
            await WriteAsync(http, 200, "");
        }
        else
        {
            var changed = StateOf(path) != body;
            _state[path] = body;
            if (changed)
            {
                Push(path, body);
            }
            await WriteAsync(http, 200, body);
        }
    }

    /// <summary>
    /// What a GET answers: the last body posted, else the device fact (queries are not part of the key).
    /// </summary>
    private string? StateOf(string path) =>
        _state.TryGetValue(path, out var state) ? state : _facts[path]?.ToJsonString();

    private void Push(string path, string body)
    {
        lock (_streams)
        {
            foreach (var (_, events) in _streams.Where(s => s.Routes == null))
            {
                events.Writer.TryWrite(new SseItem<string>(body, path));
            }
        }
    }

    private async Task<(int Status, string Response)> RequestAsync(string route, string data)
    {
        Channel<SseItem<string>>? service;
        lock (_streams)
        {
            service = _streams.LastOrDefault(s => s.Routes?.Contains(route) == true).Events;
        }
        if (service is null)
        {
            return (404, "");
        }
        var id = Interlocked.Increment(ref _lastRequestId).ToString();
        var response = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        _pendingRequests[id] = response;
        try
        {
            service.Writer.TryWrite(new SseItem<string>(data, route) { EventId = id });
            return (200, await response.Task.WaitAsync(TimeSpan.FromSeconds(10), _app!.Lifetime.ApplicationStopping));
        }
        catch (TimeoutException)
        {
            return (504, "");
        }
        finally
        {
            _pendingRequests.TryRemove(id, out _);
        }
    }

    /// <summary>
    /// Serves one event stream: pushes, or the requests for <paramref name="routes"/>. The headers go out once it is
    /// listed, so a client that sees them gets every event sent after.
    /// </summary>
    private async Task StreamAsync(HttpContext http, string[]? routes)
    {
        (string[]? Routes, Channel<SseItem<string>> Events) stream = (routes, Channel.CreateUnbounded<SseItem<string>>());
        lock (_streams)
        {
            _streams.Add(stream);
        }
        try
        {
            http.Response.ContentType = "text/event-stream";
            http.Response.Headers.CacheControl = "no-cache";
            await http.Response.Body.FlushAsync();
            using var end = CancellationTokenSource.CreateLinkedTokenSource(http.RequestAborted,
                _app!.Lifetime.ApplicationStopping);
            await SseFormatter.WriteAsync(stream.Events.Reader.ReadAllAsync(end.Token), http.Response.Body, end.Token);
        }
        catch (OperationCanceledException)
        {
            // The client went away or the host stops.
        }
        finally
        {
            lock (_streams)
            {
                _streams.Remove(stream);
            }
        }
    }

    private static async Task WriteAsync(HttpContext http, int status, string body)
    {
        http.Response.StatusCode = status;
        http.Response.ContentType = "application/json";
        await http.Response.WriteAsync(body);
    }

    public async ValueTask DisposeAsync()
    {
        if (_app != null)
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
        }
        _ota?.Dispose();
    }
}
