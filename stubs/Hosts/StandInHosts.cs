// Stand-in hosts, not the real ones: the hosts that JalviRa talks to and that can't run here (the UDI device daemon,
// the MQTT broker, the maker's web services, the service assistant, the AI computing device, the classroom-observation
// server) are served from this one program on loopback, keeping their state in memory and answering from what they
// were sent. Device facts that no request sets come from device.json beside the program.
using System.Text.Json.Nodes;
using JalviRa.Hosts.Udi;

namespace JalviRa.Hosts;

/// <summary>
/// One stand-in host.
/// </summary>
public interface IStandInHost : IAsyncDisposable
{
    /// <summary>
    /// Starts serving. <paramref name="context"/> gives the device facts.
    /// </summary>
    Task StartAsync(HostContext context, CancellationToken cancellationToken);
}

/// <summary>
/// What every host may read: the device facts from device.json.
/// </summary>
public sealed class HostContext(JsonObject device)
{
    public JsonObject Device { get; } = device;

    public static HostContext Load(string? deviceFile = null)
    {
        deviceFile ??= Path.Combine(AppContext.BaseDirectory, "device.json");
        return new HostContext(JsonNode.Parse(File.ReadAllText(deviceFile))!.AsObject());
    }
}

/// <summary>
/// The running set of stand-in hosts; tests start it in-process, stubs/run.sh as a program.
/// </summary>
public sealed class StandInHosts : IAsyncDisposable
{
    private readonly List<IStandInHost> _hosts;

    private StandInHosts(List<IStandInHost> hosts) => _hosts = hosts;

    public T Get<T>() where T : IStandInHost => _hosts.OfType<T>().Single();

    public static async Task<StandInHosts> StartAsync(IEnumerable<IStandInHost> hosts, HostContext? context = null,
        CancellationToken cancellationToken = default)
    {
        context ??= HostContext.Load();
        var started = new StandInHosts(hosts.ToList());
        foreach (var host in started._hosts)
        {
            await host.StartAsync(context, cancellationToken);
        }
        return started;
    }

    /// <summary>
    /// Every host that stubs/run.sh starts.
    /// </summary>
    public static IEnumerable<IStandInHost> All() =>
    [
        new UdiHost(),
        new Web.WebServicesHost(),
        new ServiceAssistant.ServiceAssistantHost(),
        new Ai.AiDeviceHost(),
        new Mqtt.MqttBroker(),
    ];

    public async ValueTask DisposeAsync()
    {
        foreach (var host in Enumerable.Reverse(_hosts))
        {
            await host.DisposeAsync();
        }
    }
}
