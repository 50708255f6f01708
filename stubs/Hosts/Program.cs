// Starts every stand-in host (StandInHosts.All) and serves until it is stopped (Ctrl+C or SIGTERM).
using System.Runtime.InteropServices;
using JalviRa.Hosts;
using JalviRa.Hosts.Observation;

if (args is ["observation-server", .. var observationArgs]) { await ObservationServerProgram.RunAsync(observationArgs); return; }

var stop = new TaskCompletionSource();
using var onInterrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, Stop);
using var onTerminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, Stop);
await using var hosts = await StandInHosts.StartAsync(StandInHosts.All());
Console.WriteLine("stand-in hosts running; Ctrl+C stops them");
await stop.Task;

void Stop(PosixSignalContext context)
{
    context.Cancel = true;
    stop.TrySetResult();
}
