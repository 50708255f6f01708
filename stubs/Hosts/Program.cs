// Starts every stand-in host (StandInHosts.All) and serves until it is stopped.
using JalviRa.Hosts;
using JalviRa.Hosts.Observation;

if (args is ["observation-server", .. var observationArgs]) { await ObservationServerProgram.RunAsync(observationArgs); return; }

await using var hosts = await StandInHosts.StartAsync(StandInHosts.All());
Console.WriteLine("stand-in hosts running; Ctrl+C stops them");
var stop = new TaskCompletionSource();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.TrySetResult(); };
AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.TrySetResult();
await stop.Task;
