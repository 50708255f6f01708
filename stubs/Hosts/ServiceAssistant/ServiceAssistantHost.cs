// Stand-in, not the real service assistant: its local HTTPS on 127.0.0.1 (certificate from the stand-in CA), announced
// in the port file the program reads (/var/tmp/zeus_rpc/OpenServiceHttp). It answers the school binding and the
// LightIoT device list, and pushes the list over wss /light_iot when it changes. Start state: device.json
// ServiceAssistant.binding and ServiceAssistant.iot_subs. Control calls (same address):
// PUT /_control/binding {schoolName,schoolCode,buildingName,buildingUid,gradeCode,classCode,roomName,roomUid} or null;
// PUT /_control/iot [{pid,vid,sid,product,productType,productName,connect_state,deviceGroup}] (pushed at once).
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using JalviRa.Hosts.Web;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace JalviRa.Hosts.ServiceAssistant;

/// <summary>
/// The service assistant on <c>port</c> (0 picks one; <see cref="Address"/> tells). The port file has a fixed path
/// because the program reads no other; it is removed again on dispose.
/// </summary>
public sealed class ServiceAssistantHost(int port = 17003) : IStandInHost
{
    public const string PortFile = "/var/tmp/zeus_rpc/OpenServiceHttp";

    private readonly object _lock = new();
    private readonly List<WebSocket> _listeners = [];
    private JsonNode? _binding;
    private JsonArray _devices = [];
    private WebApplication? _app;

    /// <summary>
    /// https://127.0.0.1:{port}.
    /// </summary>
    public Uri Address { get; private set; } = null!;

    public async Task StartAsync(HostContext context, CancellationToken cancellationToken)
    {
        _binding = context.Device["ServiceAssistant"]?["binding"]?.DeepClone();
        _devices = context.Device["ServiceAssistant"]?["iot_subs"]?.DeepClone() as JsonArray ?? [];
        var builder = WebServicesHost.CreateBuilder();
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, port,
            listen => listen.UseHttps(CertificateAuthority.Shared.Issue("127.0.0.1"))));
        _app = builder.Build();
        _app.UseWebSockets();
        _app.Run(HandleAsync);
        await _app.StartAsync(cancellationToken);
        Address = new Uri(_app.Urls.Single());
        if (OperatingSystem.IsLinux())
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PortFile)!);
            await File.WriteAllTextAsync(PortFile, new JsonObject
            {
                ["exe"] = Environment.ProcessPath, ["pid"] = Environment.ProcessId, ["port"] = Address.Port, ["protocol"] = "https",
            }.ToJsonString(), cancellationToken);
        }
        Console.WriteLine($"service assistant stand-in: {Address}, port file {PortFile}");
    }

    private async Task HandleAsync(HttpContext http)
    {
        var path = "/" + (http.Request.Path.Value ?? "").TrimStart('/');
        JsonNode? answer;
        switch (http.Request.Method, path)
        {
            case ("GET", "/light_iot") when http.WebSockets.IsWebSocketRequest:
                await ListenAsync(await http.WebSockets.AcceptWebSocketAsync());
                return;
            case ("GET", "/bind/v2/binding/binding_info" or "/api/v1/bind/info"):
                lock (_lock)
                {
                    answer = Answer(_binding?.DeepClone());
                }
                break;
            case ("GET", "/api/v1/light_iot/thing_property_get/iot_subs"):
                lock (_lock)
                {
                    answer = Answer(new JsonObject { ["iot_subs"] = _devices.DeepClone() });
                }
                break;
            case ("PUT", "/_control/binding"):
                var binding = await WebServices.ReadJsonAsync(http.Request);
                lock (_lock)
                {
                    _binding = binding;
                }
                answer = binding?.DeepClone();
                break;
            case ("PUT", "/_control/iot"):
                if (await WebServices.ReadJsonAsync(http.Request) is not JsonArray devices)
                {
                    http.Response.StatusCode = 400;
                    return;
                }
                lock (_lock)
                {
                    _devices = devices;
                }
                await PushAsync(new JsonObject
                {
                    ["url"] = "/iot_subs", ["traceId"] = Guid.NewGuid().ToString("N"), ["data"] = new JsonObject { ["iot_subs"] = devices.DeepClone() },
                }.ToJsonString());
                answer = devices.DeepClone();
                break;
            default:
                http.Response.StatusCode = 404;
                return;
        }
        http.Response.ContentType = "application/json";
        await http.Response.WriteAsync(answer?.ToJsonString() ?? "null");
    }

    private static JsonObject Answer(JsonNode? data) => new() { ["code"] = "0", ["message"] = "success", ["data"] = data };

    /// <summary>
    /// Keeps the socket for pushes until the client closes it.
    /// </summary>
    private async Task ListenAsync(WebSocket socket)
    {
        lock (_lock)
        {
            _listeners.Add(socket);
        }
        try
        {
            var buffer = new byte[1024];
            while ((await socket.ReceiveAsync(buffer, CancellationToken.None)).MessageType != WebSocketMessageType.Close)
            {
            }
            await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
        }
        catch (Exception)
        {
            // A client that goes away is no error of the stand-in.
        }
        lock (_lock)
        {
            _listeners.Remove(socket);
        }
    }

    private async Task PushAsync(string message)
    {
        List<WebSocket> listeners;
        lock (_lock)
        {
            listeners = _listeners.ToList();
        }
        foreach (var socket in listeners)
        {
            try
            {
                await socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (Exception)
            {
                // The listener is gone; ListenAsync drops it.
            }
        }
    }

    public async ValueTask DisposeAsync()
    {
        if (_app is null)
        {
            return;
        }
        if (OperatingSystem.IsLinux())
        {
            File.Delete(PortFile);
        }
        List<WebSocket> listeners;
        lock (_lock)
        {
            listeners = _listeners.ToList();
        }
        foreach (var socket in listeners)
        {
            socket.Abort();
        }
        await _app.StopAsync();
        await _app.DisposeAsync();
    }
}
