// Stand-in, not a real proxy: the HTTP(S) proxy through which the program reaches the maker's web hosts by name. A
// CONNECT tunnel is passed to the TLS port of the stand-in web server (which picks the certificate by SNI); any other
// connection (proxied http:// requests in absolute form, or direct control calls) goes to its plain HTTP port.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace JalviRa.Hosts.Web;

/// <summary>
/// Listens on loopback and forwards each connection to <c>plain</c> or, after CONNECT, to <c>tls</c>.
/// </summary>
internal sealed class HttpProxy(IPEndPoint plain, IPEndPoint tls) : IAsyncDisposable
{
    private readonly CancellationTokenSource _stop = new();
    private TcpListener? _listener;
    private Task _accepting = Task.CompletedTask;

    public IPEndPoint Start(int port)
    {
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        _accepting = AcceptAsync(_listener, _stop.Token);
        return (IPEndPoint)_listener.LocalEndpoint;
    }

    private async Task AcceptAsync(TcpListener listener, CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync(cancellationToken);
            }
            catch (Exception) when (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            _ = ServeAsync(client, cancellationToken);
        }
    }

    private async Task ServeAsync(TcpClient client, CancellationToken cancellationToken)
    {
        using (client)
        {
            try
            {
                var stream = client.GetStream();
                var head = await ReadHeadAsync(stream, cancellationToken);
                var firstLine = Encoding.ASCII.GetString(head).Split("\r\n")[0];
                var isConnect = firstLine.StartsWith("CONNECT ", StringComparison.OrdinalIgnoreCase);
                using var upstream = new TcpClient();
                await upstream.ConnectAsync(isConnect ? tls : plain, cancellationToken);
                var upstreamStream = upstream.GetStream();
                if (isConnect)
                {
                    await stream.WriteAsync("HTTP/1.1 200 Connection Established\r\n\r\n"u8.ToArray(), cancellationToken);
                }
                else
                {
                    await upstreamStream.WriteAsync(head, cancellationToken);
                }
                // Either direction ending ends the connection.
                await Task.WhenAny(stream.CopyToAsync(upstreamStream, cancellationToken),
                    upstreamStream.CopyToAsync(stream, cancellationToken));
            }
            catch (Exception)
            {
                // A client that goes away is no error of the stand-in.
            }
        }
    }

    /// <summary>
    /// Reads up to the end of the request head ("\r\n\r\n").
    /// </summary>
    private static async Task<byte[]> ReadHeadAsync(NetworkStream stream, CancellationToken cancellationToken)
    {
        var head = new List<byte>();
        var one = new byte[1];
        while (head.Count < 65536)
        {
            if (await stream.ReadAsync(one, cancellationToken) == 0)
            {
                break;
            }
            head.Add(one[0]);
            if (head.Count >= 4 && head[^4] == '\r' && head[^3] == '\n' && head[^2] == '\r' && head[^1] == '\n')
            {
                break;
            }
        }
        return head.ToArray();
    }

    public async ValueTask DisposeAsync()
    {
        _stop.Cancel();
        _listener?.Stop();
        await _accepting;
    }
}
