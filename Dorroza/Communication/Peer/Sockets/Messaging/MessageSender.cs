/*
 * Sends serialized messages over a socket one at a time. A semaphore keeps concurrent sends from
 * interleaving their bytes, and each socket write gets its own timeout.
 */
using Dorroza.Sockets;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Sockets.Messaging;

internal class MessageSender(ISocket socket, IMessageSerializer serializer, int maxWaitMilliseconds, ILogger logger) : IMessageSender
{
    private readonly SemaphoreSlim _lock = new(1, 1);
    private int _id;
    private readonly ILogger _logger = logger;
    private readonly int _maxWaitMilliseconds = maxWaitMilliseconds;
    private readonly IMessageSerializer _serializer = serializer;
    private readonly ISocket _socket = socket;

    public async Task<int> SendAsync<T>(string type, T payload = default, byte version = 1, CancellationToken cancellationToken = default)
    {
        // Ids come from a counter shared by all callers, starting at 1 for the first send.
        var id = Interlocked.Increment(ref _id);
        await SendAsync(type, payload, id, version, cancellationToken);
        return id;
    }

    public async Task SendAsync<T>(string type, T payload, int id, byte version, CancellationToken cancellationToken)
    {
        // Serializing happens before the lock is taken, so concurrent callers wait only for the
        // socket write.
        var data = _serializer.Serialize(version, id, type, payload);
        await _lock.WaitAsync(cancellationToken);
        if (type == "reply")
            _logger.LogDebug("Sending reply for message {Id} ({Bytes} bytes).", id, data.Length);
        else
            _logger.LogDebug("Sending message {Id} ({Bytes} bytes) of type {Type}.", id, data.Length, type);

        try
        {
            // Fails at once with NotConnected rather than writing to a disconnected socket.
            if (!_socket.Connected)
                throw new SocketException((int)SocketError.NotConnected);

            // The timeout covers only the socket write, not the wait for the lock.
            using var cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            cancellationSource.CancelAfter(_maxWaitMilliseconds);
            try
            {
                await _socket.SendAsync(data, cancellationSource.Token);
            }
            catch (OperationCanceledException)
            {
                // Caller cancellation is rethrown unchanged; only the internal timeout becomes a
                // TimedOut SocketException.
                if (cancellationToken.IsCancellationRequested)
                    throw;

                throw new SocketException((int)SocketError.TimedOut);
            }
        }
        finally
        {
            _lock.Release();
        }
    }
}
