// Stand-in for the classroom-observation server, not the real one: "JalviRa.Hosts observation-server" runs it as its
// own process, started by the side bar from the /opt/apps/com.brightlane.easiobservation entry (stubs/device).
using dotnetCampus.Ipc.IpcRouteds.DirectRouteds;
using Newtonsoft.Json.Linq;

namespace JalviRa.Hosts.Observation;

/// <summary>
/// <c>observation-server [--service-mode …]</c> serves until it is stopped, under the process name the side bar looks
/// for; <c>observation-server notify &lt;path&gt; [json]</c> has the running server send that notification to the
/// side bar.
/// </summary>
public static class ObservationServerProgram
{
    public static async Task RunAsync(string[] args)
    {
        if (args is ["notify", var path, .. var body])
        {
            var control = new JsonIpcDirectRoutedProvider($"EasiObservation_StandIn_Control_{Environment.ProcessId}");
            var server = await control.GetAndConnectClientAsync(ObservationServerHost.ServerPeerName)
                .WaitAsync(TimeSpan.FromSeconds(10));
            await server.GetResponseAsync<JToken>(ObservationServerHost.NotifyControlPath,
                new ObservationServerHost.NotifyControlRequest
                {
                    Path = path,
                    Body = body is [var json] ? JToken.Parse(json) : null,
                });
            control.IpcProvider.Dispose();
            return;
        }

        if (OperatingSystem.IsLinux())
        {
            // The side bar finds a running server by this process name (EasiObservationHelper).
            File.WriteAllText("/proc/self/comm", "EasiObservation");
        }
        Console.WriteLine($"observation server stand-in {string.Join(' ', args)}");
        await StandInHosts.StartAsync([new ObservationServerHost()]);
        // Serves until the process is stopped.
        await Task.Delay(Timeout.Infinite);
    }
}
