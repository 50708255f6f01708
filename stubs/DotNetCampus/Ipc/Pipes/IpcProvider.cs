// Replacement of dotnetCampus.Ipc: the provider that serves this process's pipe name and connects to other peers by theirs.
using System.IO.Pipes;
using dotnetCampus.Ipc.Context;
using dotnetCampus.Ipc.Utils.Logging;
using Newtonsoft.Json.Linq;

namespace dotnetCampus.Ipc.Pipes;

/// <summary>
/// One IPC peer. <see cref="StartServer"/> serves the named pipe <see cref="PipeName"/> (a Unix domain socket on Linux);
/// other peers are reached by their pipe names. A connection, whichever side opened it, carries messages both ways,
/// so a peer that connected to this one is answered and notified over that connection.
/// </summary>
public class IpcProvider : IDisposable
{
    private readonly object _locker = new();
    private readonly Dictionary<string, IpcPeer> _peers = new();
    private readonly Dictionary<string, Task<IpcPeer>> _connectingPeers = new();
    private readonly CancellationTokenSource _disposing = new();

    public IpcProvider(string? pipeName = null, IpcConfiguration? ipcConfiguration = null)
    {
        PipeName = pipeName ?? Guid.NewGuid().ToString("N");
        var loggerName = $"IpcProvider {PipeName}";
        Logger = ipcConfiguration?.IpcLoggerProvider?.Invoke(loggerName) ?? new IpcLogger(loggerName);
    }

    public string PipeName { get; }

    public bool IsStarted { get; private set; }

    internal IpcLogger Logger { get; }

    /// <summary>
    /// A request or a notification from a peer.
    /// </summary>
    internal event Action<IpcPeer, JObject>? MessageReceived;

    /// <summary>
    /// Starts serving <see cref="PipeName"/>; throws when the name cannot be served.
    /// </summary>
    public void StartServer()
    {
        if (IsStarted)
        {
            return;
        }
        var server = CreateServerStream();
        IsStarted = true;
        Logger.Write(LogLevel.Information, $"Serving {PipeName}.");
        _ = AcceptAsync(server);
    }

    internal Task<IpcPeer> GetOrConnectPeerAsync(string peerName)
    {
        lock (_locker)
        {
            if (_peers.TryGetValue(peerName, out var peer) && !peer.IsClosed)
            {
                return Task.FromResult(peer);
            }
            if (!_connectingPeers.TryGetValue(peerName, out var connecting))
            {
                connecting = ConnectAsync(peerName);
                _connectingPeers[peerName] = connecting;
            }
            return connecting;
        }
    }

    internal void OnMessageReceived(IpcPeer peer, JObject message) => MessageReceived?.Invoke(peer, message);

    internal void OnPeerClosed(IpcPeer peer)
    {
        lock (_locker)
        {
            if (_peers.TryGetValue(peer.PeerName, out var current) && ReferenceEquals(current, peer))
            {
                _peers.Remove(peer.PeerName);
            }
        }
        Logger.Write(LogLevel.Information, $"Peer {peer.PeerName} disconnected.");
    }

    private NamedPipeServerStream CreateServerStream() =>
        new(PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte,
            PipeOptions.Asynchronous);

    private async Task AcceptAsync(NamedPipeServerStream server)
    {
        var cancellationToken = _disposing.Token;
        while (true)
        {
            try
            {
                await server.WaitForConnectionAsync(cancellationToken);
                _ = AcceptPeerAsync(server, cancellationToken);
                server = CreateServerStream();
            }
            catch (Exception e)
            {
                await server.DisposeAsync();
                if (!cancellationToken.IsCancellationRequested)
                {
                    Logger.Write(LogLevel.Error, $"Serving {PipeName} stopped.", e);
                }
                return;
            }
        }
    }

    private async Task AcceptPeerAsync(NamedPipeServerStream stream, CancellationToken cancellationToken)
    {
        try
        {
            var hello = await IpcPeer.ReadMessageAsync(stream, cancellationToken);
            if (hello?.Value<string>("kind") == "hello" && hello.Value<string>("peer") is { } peerName)
            {
                AddPeer(new IpcPeer(this, peerName, stream));
                return;
            }
        }
        catch (Exception e)
        {
            Logger.Write(LogLevel.Warning, "A connection ended before it named its peer.", e);
        }
        await stream.DisposeAsync();
    }

    private async Task<IpcPeer> ConnectAsync(string peerName)
    {
        // Returns to GetOrConnectPeerAsync first, so that the connection is listed before the finally below unlists it.
        await Task.Yield();
        try
        {
            var stream = new NamedPipeClientStream(".", peerName, PipeDirection.InOut, PipeOptions.Asynchronous);
            try
            {
                await stream.ConnectAsync(_disposing.Token);
                var peer = new IpcPeer(this, peerName, stream);
                await peer.SendAsync(new JObject { ["kind"] = "hello", ["peer"] = PipeName });
                AddPeer(peer);
                return peer;
            }
            catch
            {
                await stream.DisposeAsync();
                throw;
            }
        }
        finally
        {
            lock (_locker)
            {
                _connectingPeers.Remove(peerName);
            }
        }
    }

    private void AddPeer(IpcPeer peer)
    {
        lock (_locker)
        {
            _peers[peer.PeerName] = peer;
        }
        Logger.Write(LogLevel.Information, $"Peer {peer.PeerName} connected.");
        peer.StartReading();
    }

    public void Dispose()
    {
        _disposing.Cancel();
        IpcPeer[] peers;
        lock (_locker)
        {
            peers = _peers.Values.ToArray();
        }
        foreach (var peer in peers)
        {
            peer.Close();
        }
    }
}
