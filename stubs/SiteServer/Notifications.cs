// Stand-in for the site server's notifications (see Program.cs): the web sockets that the devices
// hold open, the notifications sent on them and the acknowledgements that come back.
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Dorroza.Notification.Site;

namespace Dorroza.SiteServer;

public class Notifications(SiteStore store, ILogger<Notifications> logger)
{
    private readonly ConcurrentDictionary<WebSocket, (int Device, SemaphoreSlim Sending)> _sockets = new();

    /// <summary>
    /// Holds a device's socket until the device closes it, taking its acknowledgements.
    /// </summary>
    public async Task RunAsync(WebSocket socket, int device, CancellationToken cancellationToken)
    {
        _sockets[socket] = (device, new SemaphoreSlim(1));
        var buffer = new byte[4096];
        using var message = new MemoryStream();
        try
        {
            while (await socket.ReceiveAsync(buffer, cancellationToken) is var result && !result.CloseStatus.HasValue)
            {
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    Receive(device, Encoding.UTF8.GetString(message.ToArray()));
                    message.SetLength(0);
                }
            }

            await socket.CloseAsync(socket.CloseStatus!.Value, null, CancellationToken.None);
        }
        catch (WebSocketException)
        {
            // The device went away without the closing handshake (it stopped, or dropped a replaced socket).
        }
        finally
        {
            _sockets.TryRemove(socket, out _);
        }
    }

    public Task<int> SendAsync<T>(T message, int? device = null) where T : IMessage =>
        SendAsync(typeof(T).FullName!, JsonSerializer.SerializeToNode(message)!, device);

    /// <summary>
    /// Sends a notification, as the device reads it (its type's full name, the message and an id
    /// to acknowledge), to the device given or to every connected device; the count it reached.
    /// </summary>
    public async Task<int> SendAsync(string type, JsonNode message, int? device = null)
    {
        var id = Guid.NewGuid();
        var text = new JsonObject { ["Type"] = type, ["Message"] = message.DeepClone(), ["Id"] = id }.ToJsonString();
        var sent = 0;
        foreach (var (socket, (number, sending)) in _sockets.Where(i => device == null || i.Value.Device == device))
        {
            await sending.WaitAsync();
            try
            {
                await socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);
                store.Append("notifications", new JsonObject { ["id"] = id, ["device"] = number, ["type"] = type, ["message"] = message.DeepClone() });
                sent++;
            }
            catch (WebSocketException)
            {
                // The socket closed meanwhile.
            }
            finally
            {
                sending.Release();
            }
        }

        logger.LogInformation("Notification {Type} {Id} sent to {Count} device(s).", type, id, sent);
        return sent;
    }

    private void Receive(int device, string text)
    {
        var message = JsonNode.Parse(text);
        if ((string?)message?["type"] == "acknowledge")
        {
            logger.LogInformation("Notification {Id} acknowledged by device {Device}.", (string?)message["id"], device);
            store.Append("acknowledgements", new JsonObject { ["id"] = message["id"]!.DeepClone(), ["device"] = device });
        }
    }
}
