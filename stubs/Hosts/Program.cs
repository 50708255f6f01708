// Starts every stand-in host (StandInHosts.All) and serves until it is stopped.
using JalviRa.Hosts;

await using var hosts = await StandInHosts.StartAsync(StandInHosts.All());
Console.WriteLine("stand-in hosts running; Ctrl+C stops them");
var stop = new TaskCompletionSource();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.TrySetResult(); };
AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.TrySetResult();
await stop.Task;
