// Stand-in for the board's MQTT broker: MQTTnet.Server on loopback over TLS, taking the
// client JalviRa configures (user ResidentSideBar, its client certificate) and keeping retained
// messages in memory. A test or a person publishes a request with a response topic and reads the
// reply: RequestAsync in-process, or POST /mqtt/request on the control port.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using MQTTnet;
using MQTTnet.Protocol;
using MQTTnet.Server;
using JalviRa.Hosts.Web;

namespace JalviRa.Hosts.Mqtt;

/// <summary>
/// The MQTT broker on 127.0.0.1:<paramref name="port"/> (TLS 1.2, a client certificate required)
/// and its HTTP control on 127.0.0.1:<paramref name="controlPort"/>; 0 takes a free port, read back
/// from <see cref="Port"/> and <see cref="ControlPort"/>.
/// </summary>
public sealed class MqttBroker(int port = 1883, int controlPort = 18830) : IStandInHost
{
    /// <summary>
    /// The user name and password the client connects with.
    /// </summary>
    private const string Credential = "ResidentSideBar";

    private readonly ConcurrentDictionary<string, TaskCompletionSource<string>> _replies = new();
    private MqttServer? _server;
    private WebApplication? _control;

    public int Port { get; private set; } = port;

    public int ControlPort { get; private set; } = controlPort;

    public async Task StartAsync(HostContext context, CancellationToken cancellationToken)
    {
        if (Port == 0)
        {
            Port = TakeFreePort();
        }

        var options = new MqttServerOptionsBuilder()
            .WithoutDefaultEndpoint()
            .WithEncryptedEndpoint()
            .WithEncryptedEndpointBoundIPAddress(IPAddress.Loopback)
            .WithEncryptedEndpointBoundIPV6Address(IPAddress.IPv6Loopback)
            .WithEncryptedEndpointPort(Port)
            .WithEncryptionCertificate(CertificateAuthority.Shared.Issue("127.0.0.1"))
            .WithEncryptionSslProtocol(SslProtocols.Tls12)
            .WithClientCertificate((_, certificate, _, _) => certificate is not null, false)
            .Build();
        _server = new MqttServerFactory().CreateMqttServer(options);
        _server.ValidatingConnectionAsync += args =>
        {
            if (args.UserName != Credential || args.Password != Credential)
            {
                args.ReasonCode = MqttConnectReasonCode.BadUserNameOrPassword;
            }

            return Task.CompletedTask;
        };
        _server.InterceptingPublishAsync += args =>
        {
            if (_replies.TryRemove(args.ApplicationMessage.Topic, out var reply))
            {
                reply.TrySetResult(Encoding.UTF8.GetString(args.ApplicationMessage.Payload));
            }

            return Task.CompletedTask;
        };
        await _server.StartAsync();

        var builder = WebServicesHost.CreateBuilder();
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, ControlPort));
        _control = builder.Build();
        _control.MapPost("/mqtt/request", async (MqttRequest request) =>
            await RequestAsync(request.Topic, request.Payload ?? "", request.UserProperties) is { } reply
                ? Results.Text(reply)
                : Results.StatusCode(StatusCodes.Status504GatewayTimeout));
        _control.MapGet("/mqtt/retained", async (string topic) =>
            await GetRetainedAsync(topic) is { } payload ? Results.Text(payload) : Results.NotFound());
        await _control.StartAsync(cancellationToken);
        ControlPort = new Uri(_control.Urls.First()).Port;
        Console.WriteLine($"MQTT broker on 127.0.0.1:{Port} (TLS), control on http://127.0.0.1:{ControlPort}/mqtt/");
    }

    /// <summary>
    /// Publishes <paramref name="payload"/> on <paramref name="topic"/> with a response topic of its
    /// own and the given user properties, and returns the payload published on that response topic;
    /// null when none comes within <paramref name="timeout"/> (10 s if not given).
    /// </summary>
    public async Task<string?> RequestAsync(string topic, string payload = "", IReadOnlyDictionary<string, string>? userProperties = null,
        TimeSpan? timeout = null)
    {
        var responseTopic = $"{topic}/response/{Guid.NewGuid():N}";
        var reply = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        _replies[responseTopic] = reply;
        var message = new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(payload).WithResponseTopic(responseTopic);
        foreach (var (name, value) in userProperties ?? new Dictionary<string, string>())
        {
            message.WithUserProperty(name, (ReadOnlyMemory<byte>)Encoding.UTF8.GetBytes(value));
        }

        try
        {
            await _server!.InjectApplicationMessage(new InjectedMqttApplicationMessage(message.Build()));
            return await reply.Task.WaitAsync(timeout ?? TimeSpan.FromSeconds(10));
        }
        catch (TimeoutException)
        {
            return null;
        }
        finally
        {
            _replies.TryRemove(responseTopic, out _);
        }
    }

    /// <summary>
    /// The payload of the message retained on <paramref name="topic"/>, null if there is none.
    /// </summary>
    public async Task<string?> GetRetainedAsync(string topic) =>
        await _server!.GetRetainedMessageAsync(topic) is { } message ? Encoding.UTF8.GetString(message.Payload) : null;

    public async ValueTask DisposeAsync()
    {
        if (_control is not null)
        {
            await _control.DisposeAsync();
        }

        if (_server is not null)
        {
            await _server.StopAsync();
            _server.Dispose();
        }
    }

    /// <summary>
    /// A free loopback port: MQTTnet doesn't tell the port it bound.
    /// </summary>
    private static int TakeFreePort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    /// <summary>
    /// The body of POST /mqtt/request: {"topic": "...", "payload": "...", "userProperties": {"ScreenType": "slave"}}.
    /// </summary>
    private sealed record MqttRequest(string Topic, string? Payload, Dictionary<string, string>? UserProperties);
}
