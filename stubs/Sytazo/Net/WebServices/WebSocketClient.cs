// Replacement of Sytazo.Net.WebServices.WebSocketClient (the maker's WebSocket client): ClientWebSocket that reports
// each text message and every change of its connection.
using System.Net.WebSockets;
using System.Text;

namespace Sytazo.Net.WebServices;

/// <summary>
/// Connects once; <see cref="ConnectionStatusChanged"/> says true when connected, and false when the connection
/// fails, closes or breaks. It raises nothing after <see cref="Dispose"/>.
/// </summary>
public class WebSocketClient : IDisposable
{
    private readonly ClientWebSocket _socket = new();
    private readonly CancellationTokenSource _disposed = new();

    public event EventHandler<string>? MessageReceived;

    public event EventHandler<bool>? ConnectionStatusChanged;

    public async Task ConnectAsync(Uri uri, CancellationToken cancellationToken)
    {
        using var linked = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, _disposed.Token);
        try
        {
            await _socket.ConnectAsync(uri, linked.Token).ConfigureAwait(false);
        }
        catch (Exception)
        {
            RaiseConnectionStatusChanged(false);
            return;
        }
        RaiseConnectionStatusChanged(true);
        _ = ReceiveAsync(_disposed.Token);
    }

    private async Task ReceiveAsync(CancellationToken cancellationToken)
    {
        var buffer = new byte[8192];
        var message = new MemoryStream();
        try
        {
            while (true)
            {
                var result = await _socket.ReceiveAsync(buffer, cancellationToken).ConfigureAwait(false);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    break;
                }
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    if (result.MessageType == WebSocketMessageType.Text && !cancellationToken.IsCancellationRequested)
                    {
                        MessageReceived?.Invoke(this, Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length));
                    }
                    message.SetLength(0);
                }
            }
        }
        catch (Exception)
        {
            // A broken connection ends like a closed one.
        }
        RaiseConnectionStatusChanged(false);
    }

    private void RaiseConnectionStatusChanged(bool connected)
    {
        if (!_disposed.IsCancellationRequested)
        {
            ConnectionStatusChanged?.Invoke(this, connected);
        }
    }

    public void Dispose()
    {
        _disposed.Cancel();
        _socket.Abort();
        _socket.Dispose();
    }
}
