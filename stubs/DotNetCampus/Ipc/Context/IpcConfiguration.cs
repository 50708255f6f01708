// Replacement of dotnetCampus.Ipc: the configuration of an IPC provider.
using dotnetCampus.Ipc.Utils.Logging;

namespace dotnetCampus.Ipc.Context;

/// <summary>
/// Settings of an <see cref="Pipes.IpcProvider"/>.
/// </summary>
public class IpcConfiguration
{
    /// <summary>
    /// Makes the provider's logger from a logger name; without it the provider uses a plain <see cref="IpcLogger"/>.
    /// </summary>
    public Func<string, IpcLogger>? IpcLoggerProvider { get; set; }
}
