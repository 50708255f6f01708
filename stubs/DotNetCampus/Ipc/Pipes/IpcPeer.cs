// Replacement of dotnetCampus.Ipc: one connection between two peers, carrying requests, responses and notifications both ways.
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Text;
using dotnetCampus.Ipc.Utils.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace dotnetCampus.Ipc.Pipes;

/// <summary>
/// One connection to another peer. Each message is a JSON object, sent as a 4-byte little-endian length and its UTF-8
/// text: first <c>{"kind":"hello","peer":name}</c> from the side that connected, then
/// <c>{"kind":"request","id":n,"path":p,"body":…}</c>, <c>{"kind":"response","id":n,"body":…,"error":…}</c> and
/// <c>{"kind":"notify","path":p,"body":…}</c> either way.
/// </summary>
internal sealed class IpcPeer
{
    private readonly IpcProvider _provider;
    private readonly PipeStream _stream;
    private readonly SemaphoreSlim _writeLock = new(1, 1);
    private readonly ConcurrentDictionary<long, TaskCompletionSource<JToken?>> _pendingRequests = new();
    private long _lastRequestId;
    private int _closed;

    internal IpcPeer(IpcProvider provider, string peerName, PipeStream stream)
    {
        _provider = provider;
        PeerName = peerName;
        _stream = stream;
    }

    public string PeerName { get; }

    public bool IsClosed => _closed != 0;

    internal void StartReading() => _ = ReadLoopAsync();

    /// <summary>
    /// Sends a request and waits for its response; throws when the peer answers with an error or goes away.
    /// </summary>
    public async Task<JToken?> RequestAsync(string path, JToken? body)
    {
        var id = Interlocked.Increment(ref _lastRequestId);
        var response = new TaskCompletionSource<JToken?>(TaskCreationOptions.RunContinuationsAsynchronously);
        _pendingRequests[id] = response;
        try
        {
            await SendAsync(new JObject { ["kind"] = "request", ["id"] = id, ["path"] = path, ["body"] = body });
        }
        catch
        {
            _pendingRequests.TryRemove(id, out _);
            throw;
        }
        return await response.Task;
    }

    public Task NotifyAsync(string path, JToken? body) =>
        SendAsync(new JObject { ["kind"] = "notify", ["path"] = path, ["body"] = body });

    internal Task RespondAsync(long id, JToken? body, string? error) =>
        SendAsync(new JObject { ["kind"] = "response", ["id"] = id, ["body"] = body, ["error"] = error });

    internal async Task SendAsync(JObject message)
    {
        var text = Encoding.UTF8.GetBytes(message.ToString(Formatting.None));
        var length = new byte[4];
        BinaryPrimitives.WriteInt32LittleEndian(length, text.Length);
        await _writeLock.WaitAsync();
        try
        {
            await _stream.WriteAsync(length);
            await _stream.WriteAsync(text);
            await _stream.FlushAsync();
        }
        catch (Exception e) when (e is IOException or ObjectDisposedException)
        {
            Close();
            throw new IOException($"The IPC peer {PeerName} has disconnected.", e);
        }
        finally
        {
            _writeLock.Release();
        }
    }

    /// <summary>
    /// Reads one message; null at the end of the stream.
    /// </summary>
    internal static async Task<JObject?> ReadMessageAsync(Stream stream, CancellationToken cancellationToken)
    {
        var length = new byte[4];
        if (await stream.ReadAtLeastAsync(length, 4, throwOnEndOfStream: false, cancellationToken) < 4)
        {
            return null;
        }
        var text = new byte[BinaryPrimitives.ReadInt32LittleEndian(length)];
        await stream.ReadExactlyAsync(text, cancellationToken);
        return JObject.Parse(Encoding.UTF8.GetString(text));
    }

    private async Task ReadLoopAsync()
    {
        try
        {
            while (await ReadMessageAsync(_stream, CancellationToken.None) is { } message)
            {
                if (message.Value<string>("kind") == "response")
                {
                    if (_pendingRequests.TryRemove(message.Value<long>("id"), out var response))
                    {
                        if (message.Value<string>("error") is { } error)
                        {
                            response.TrySetException(new IOException($"The IPC peer {PeerName} failed the request: {error}"));
                        }
                        else
                        {
                            response.TrySetResult(message["body"]);
                        }
                    }
                }
                else
                {
                    _provider.OnMessageReceived(this, message);
                }
            }
        }
        catch (Exception e) when (e is IOException or ObjectDisposedException or JsonException or EndOfStreamException)
        {
            _provider.Logger.Write(LogLevel.Debug, $"Connection with {PeerName} ended: {e.Message}");
        }
        finally
        {
            Close();
        }
    }

    internal void Close()
    {
        if (Interlocked.Exchange(ref _closed, 1) != 0)
        {
            return;
        }
        _stream.Dispose();
        foreach (var id in _pendingRequests.Keys)
        {
            if (_pendingRequests.TryRemove(id, out var response))
            {
                response.TrySetException(new IOException($"The IPC peer {PeerName} has disconnected."));
            }
        }
        _provider.OnPeerClosed(this);
    }
}
