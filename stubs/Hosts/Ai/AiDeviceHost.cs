// Stand-in for the AI computing device, not the real one: its AI service (a WebSocket at /service) and its CCS agent's
// HTTP endpoints, on loopback. Device facts come from device.json "ai"; activation is a licence check, so no service is
// ever activated and every activation code is refused.
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using JalviRa.Hosts.Web;

namespace JalviRa.Hosts.Ai;

/// <summary>
/// The AI computing device. The client (SeewoAiServiceClient, environment variable AI_SERVICE_URL) sends calls, queries
/// and subscriptions over the WebSocket; the agent announced by "CCS/CurrentAgent" points at this host's own address,
/// where <c>/api/ccs/service/invoke/iot-client/v1/…</c> answers the device's basic info, network checks and software
/// versions. POST <c>/control/agent</c> with an agent (as in device.json) or <c>null</c> changes the agent and pushes
/// the change, as <see cref="SetAgent"/> does.
/// </summary>
public sealed class AiDeviceHost(int port = 17004) : IStandInHost
{
    private const string AgentApi = "/api/ccs/service/invoke/iot-client/v1";
    private const string AgentChangedPath = "CCS/AgentChanged";

    private readonly List<Connection> _connections = [];
    private JsonObject _device = new();
    private JsonObject? _agent;
    private WebApplication? _app;

    /// <summary>
    /// The bound address, for AI_SERVICE_URL.
    /// </summary>
    public Uri? Address { get; private set; }

    public async Task StartAsync(HostContext context, CancellationToken cancellationToken)
    {
        _device = context.Device["ai"]?.DeepClone().AsObject() ?? new JsonObject();
        _agent = _device["agent"]?.DeepClone().AsObject();

        var builder = WebServicesHost.CreateBuilder();
        builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
        _app = builder.Build();
        _app.UseWebSockets();
        _app.Map("/service", ServeAsync);
        _app.MapGet($"{AgentApi}/device/basic_info", () => FromAgent(_device["basicInfo"]));
        _app.MapGet($"{AgentApi}/network/host_detect", () => FromAgent(new JsonObject
        {
            ["unreachablePorts"] = _device["unreachablePorts"]?.DeepClone() ?? new JsonArray(),
            ["unreachableUrls"] = _device["unreachableUrls"]?.DeepClone() ?? new JsonArray(),
        }));
        _app.MapGet($"{AgentApi}/network/cstore_upload_test",
            () => FromAgent(new JsonObject { ["speed"] = _device["uploadSpeed"]?.DeepClone() }));
        _app.MapGet($"{AgentApi}/ota/get_current_versions",
            () => FromAgent(new JsonObject { ["code"] = 0, ["data"] = _device["versions"]?.DeepClone() ?? new JsonArray() }));
        _app.MapPost("/control/agent", async (HttpRequest request) =>
        {
            SetAgent((await JsonNode.ParseAsync(request.Body))?.AsObject());
            return Results.Ok();
        });
        await _app.StartAsync(cancellationToken);
        var address = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!
            .Addresses.First();
        Address = new Uri(address);
    }

    /// <summary>
    /// Puts a computing device's agent in use (<c>{"name", "properties":{"sn", …}}</c>), or none, and pushes the change
    /// to the subscribers of "CCS/AgentChanged".
    /// </summary>
    public void SetAgent(JsonObject? agent)
    {
        _agent = agent;
        Push(AgentChangedPath, AgentInfo());
    }

    public async ValueTask DisposeAsync()
    {
        if (_app is not null)
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
        }
    }

    /// <summary>
    /// An agent endpoint's answer; unavailable while no agent (computing device) is in use.
    /// </summary>
    private IResult FromAgent(JsonNode? answer) =>
        _agent is null
            ? Results.StatusCode(StatusCodes.Status503ServiceUnavailable)
            : Results.Content(answer?.ToJsonString() ?? "null", "application/json");

    /// <summary>
    /// The agent as the client reads it: name, this host's address and port, and the properties as key/value items.
    /// </summary>
    private JsonObject? AgentInfo()
    {
        var agent = _agent;
        if (agent is null || Address is null)
        {
            return null;
        }
        var properties = new JsonArray();
        foreach (var (key, value) in agent["properties"]?.AsObject() ?? [])
        {
            properties.Add(new JsonObject { ["key"] = key, ["value"] = value?.DeepClone() });
        }
        return new JsonObject
        {
            ["name"] = agent["name"]?.DeepClone(),
            ["address"] = Address.Host,
            ["port"] = Address.Port,
            ["properties"] = properties,
        };
    }

    private async Task ServeAsync(HttpContext http)
    {
        if (!http.WebSockets.IsWebSocketRequest)
        {
            http.Response.StatusCode = StatusCodes.Status400BadRequest;
            return;
        }
        var connection = new Connection(await http.WebSockets.AcceptWebSocketAsync());
        lock (_connections)
        {
            _connections.Add(connection);
        }
        try
        {
            while (await connection.ReceiveAsync(http.RequestAborted) is { } request)
            {
                var answer = Answer(connection, request);
                answer["id"] = request["id"]?.DeepClone();
                await connection.SendAsync(answer);
            }
        }
        catch (Exception e) when (e is WebSocketException or OperationCanceledException or JsonException)
        {
        }
        finally
        {
            lock (_connections)
            {
                _connections.Remove(connection);
            }
        }
    }

    private JsonObject Answer(Connection connection, JsonObject request)
    {
        var path = string.Join('/', request["path"]?.AsArray().Select(p => p?.GetValue<string>()) ?? []);
        switch (request["type"]?.GetValue<string>())
        {
            case "subscribe":
                lock (connection.Subscriptions)
                {
                    if (request["enable"]?.GetValue<bool>() ?? true)
                    {
                        connection.Subscriptions.Add(path);
                    }
                    else
                    {
                        connection.Subscriptions.Remove(path);
                    }
                }
                return Reply(null);
            case "query" when path == "CCS/CurrentAgent":
                return Reply(AgentInfo());
            case "query" when path == "Modules/KindLinkBound":
                return Reply(_device["kindLink"]?.DeepClone() ?? new JsonObject { ["enable"] = false });
            case "query" when path == "Dnssd/Services":
                // The agent announces itself by DNS-SD while it is there.
                return Reply(AgentInfo() is null ? new JsonArray() : new JsonArray(new JsonObject { ["type"] = "_edgeBoxAgent._tcp." }));
            case "query":
                return Error(404, $"Nothing to query at {path}.");
        }
        var method = $"{request["service"]}/{request["method"]}";
        var args = request["args"] as JsonObject;
        switch (method)
        {
            case "Activation/GetServiceActivationStatus":
                // A licence check: no service is ever activated.
                return Reply(new JsonObject { ["activated"] = false, ["activationInfo"] = null });
            case "Activation/ActivateService":
                return Error(40002, $"激活码 {args?["activationCode"]} 无效，无法激活 {args?["serviceId"]}");
            default:
                return Error(404, $"No method {method}.");
        }
    }

    private static JsonObject Reply(JsonNode? data) => new() { ["code"] = 0, ["message"] = "", ["data"] = data };

    private static JsonObject Error(int code, string message) => new() { ["code"] = code, ["message"] = message };

    private void Push(string path, JsonNode? data)
    {
        Connection[] subscribers;
        lock (_connections)
        {
            subscribers = _connections.Where(c => { lock (c.Subscriptions) return c.Subscriptions.Contains(path); }).ToArray();
        }
        foreach (var subscriber in subscribers)
        {
            var message = new JsonObject
            {
                ["type"] = "event",
                ["path"] = new JsonArray(path.Split('/').Select(p => (JsonNode?)p).ToArray()),
                ["data"] = data?.DeepClone(),
            };
            _ = subscriber.SendAsync(message).ContinueWith(_ => { }, TaskContinuationOptions.OnlyOnFaulted);
        }
    }


    private sealed class Connection(WebSocket socket)
    {
        private readonly SemaphoreSlim _sendLock = new(1, 1);

        public HashSet<string> Subscriptions { get; } = [];

        public async Task<JsonObject?> ReceiveAsync(CancellationToken cancellationToken)
        {
            var buffer = new byte[16 * 1024];
            using var message = new MemoryStream();
            while (true)
            {
                var received = await socket.ReceiveAsync(buffer, cancellationToken);
                if (received.MessageType == WebSocketMessageType.Close)
                {
                    return null;
                }
                message.Write(buffer, 0, received.Count);
                if (received.EndOfMessage)
                {
                    return JsonNode.Parse(message.ToArray())?.AsObject();
                }
            }
        }

        public async Task SendAsync(JsonObject message)
        {
            await _sendLock.WaitAsync();
            try
            {
                await socket.SendAsync(Encoding.UTF8.GetBytes(message.ToJsonString()), WebSocketMessageType.Text, true,
                    CancellationToken.None);
            }
            finally
            {
                _sendLock.Release();
            }
        }
    }
}
