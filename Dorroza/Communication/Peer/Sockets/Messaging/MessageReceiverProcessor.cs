/*
 * Reads bytes from a peer socket, splits them into framed messages and hands each one on. Replies
 * are raised as ReplyReceived events, and other messages go to the router wrapped with their
 * source and reply sender. Each ReceiveAsync call does one socket read, and bytes of an incomplete
 * trailing message wait in the carry-over buffer to be joined with the next read. A disconnect,
 * invalid frame, routing failure or socket error clears that buffer and makes ReceiveAsync return
 * false.
 */
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Communication.Peer.Logging;
using Dorroza.Sockets;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Sockets.Messaging;

internal class MessageReceiverProcessor : IMessageReceiverProcessor
{
    private const int CarryOverBufferSizeBytes = 1024;
    private const int ReceiveBufferSizeBytes = 1024;
    /// <summary>
    /// Holds a partial trailing message between reads; when empty, the next read starts at a
    /// message boundary.
    /// </summary>
    private readonly ByteBuffer _carryoverBuffer = new ByteBuffer(CarryOverBufferSizeBytes);
    private DateTimeOffset? _lastReceived;
    private readonly ILogScopeProvider _logScopeProvider;
    private readonly ILogger _logger;
    private readonly IReplySender _replySender;
    private readonly IMessageRouter _router;
    private readonly IMessageSerializer _serializer;
    private readonly ISocket _socket;
    private readonly IMessageSource _source;

    public ByteBuffer CarryoverBuffer => _carryoverBuffer;
    public DateTimeOffset? LastReceived => _lastReceived;

    public event Action<SocketException> CommunicationError;

    public event Action<byte[]> InvalidMessage;

    public event Action RemoteDisconnected;

    public event Action<SerializedMessage> ReplyReceived;

    internal MessageReceiverProcessor(
        ISocket socket,
        IMessageSerializer serializer,
        IMessageRouter router,
        IMessageSource source,
        IReplySender replySender,
        ILogScopeProvider logScopeProvider,
        ILogger logger)
    {
        _logScopeProvider = logScopeProvider;
        _logger = logger;
        _replySender = replySender;
        _router = router;
        _serializer = serializer;
        _socket = socket;
        _source = source;
    }

    public async Task<bool> ReceiveAsync(CancellationToken cancellationToken)
    {
        var scope = CreateLogScope();
        try
        {
            // Allocates at least 1024 bytes, or everything already queued on the socket when that
            // is more.
            var bufferSize = _socket.Available < ReceiveBufferSizeBytes ? ReceiveBufferSizeBytes : _socket.Available;
            var buffer = new byte[bufferSize];
            try
            {
                var received = await _socket.ReceiveAsync(buffer, cancellationToken);
                if (received == 0)
                {
                    RemoteDisconnected?.Invoke();
                }
                else
                {
                    _logger.LogDebug("Received {Count} bytes.", received);
                    _lastReceived = DateTimeOffset.Now;
                    if (Process(buffer, received))
                        return true;

                    // Only the received bytes are passed on, not the unused tail of the buffer.
                    InvalidMessage?.Invoke(buffer[..(received)]);
                }
            }
            catch (SocketException ex) when (ex.SocketErrorCode == SocketError.OperationAborted)
            {
            }
            catch (SocketException ex)
            {
                CommunicationError?.Invoke(ex);
            }
            catch (OperationCanceledException)
            {
            }

            // Reached after a disconnect, invalid data, socket errors, aborts and cancellation
            // alike; aborts and cancellation raise no event.
            Reset();
            return false;
        }
        finally
        {
            scope?.Dispose();
        }
    }

    private IDisposable CreateLogScope()
    {
        var state = new { Peer = _source.GetPeerId() };
        return _logScopeProvider.EnsureScope(_logger, "Peer", state);
    }

    private bool Process(byte[] buffer, int received)
    {
        byte[] data;
        int index;
        int count;
        // With nothing carried over, parsing runs straight on the receive buffer. Otherwise the
        // new bytes are appended and parsing starts at the carry-over Offset, so the partial
        // message is joined with them.
        if (_carryoverBuffer.Length == 0)
        {
            data = buffer;
            index = 0;
            count = received;
        }
        else
        {
            _carryoverBuffer.Append(buffer, 0, received);
            data = _carryoverBuffer.Data;
            index = _carryoverBuffer.Offset;
            count = _carryoverBuffer.Length;
        }

        if (!Process(data, ref index, count))
            return false;

        // Index is absolute within data, so the end is count for the receive buffer or Offset plus
        // Length for the carry-over. E.g. 100 bytes holding a 60-byte message and 40 partial bytes
        // give index 60 and end 100, so 40 bytes are copied to the carry-over. A next read of 50
        // makes 90 bytes; parsing an 80-byte message then leaves Offset 80 and Length 10.
        var end = _carryoverBuffer.Length == 0 ? count : _carryoverBuffer.Offset + count;
        if (index < end)
        {
            var carryOverLength = end - index;
            if (_carryoverBuffer.Length == 0)
                _carryoverBuffer.Append(buffer, index, carryOverLength);
            else
                _carryoverBuffer.Offset = index;
        }
        else
            _carryoverBuffer.Clear();

        return true;
    }

    /// <summary>
    /// Consumes complete messages one after another by recursion, moving index past each one. A
    /// partial message stops with success and leaves index at its start. An invalid frame or failed
    /// delivery returns false, though earlier messages stay delivered.
    /// </summary>
    private bool Process(byte[] buffer, ref int index, int count)
    {
        var result = _serializer.Evaluate(buffer, index, count);
        if (result.Code == EvaluateResultCode.Invalid)
            return false;

        if (result.Code == EvaluateResultCode.Partial)
        {
            _logger.LogDebug("Partial message received.");
            return true;
        }

        var messageIndex = index;
        var messageLength = result.Length.Value;
        index += messageLength;
        if (!Process(buffer, messageIndex, messageLength))
            return false;

        count -= messageLength;
        return count <= 0 || Process(buffer, ref index, count);
    }

    private bool Process(byte[] buffer, int index, int count)
    {
        var info = _serializer.Deserialize(buffer, index, count);
        return info != null && Route(info.Body, info.ProtocolVersion);
    }

    private void Reset()
    {
        _carryoverBuffer.Clear();
    }

    private bool Route(SerializedMessage serializedMessage, byte protocolVersion)
    {
        // Replies go only to ReplyReceived handlers and never reach the router.
        if (serializedMessage.Type == "reply")
        {
            _logger.LogDebug("Reply received for message {MessageId}.", serializedMessage.Id);
            ReplyReceived?.Invoke(serializedMessage);
            return true;
        }

        _logger.LogDebug("Message {MessageId} of type {Type} received.", serializedMessage.Id, serializedMessage.Type);
        var receivedMessage = new ReceivedMessage(
            serializedMessage.Id,
            serializedMessage.Type,
            serializedMessage.Payload,
            _source,
            protocolVersion,
            _replySender);

        if (_router.Route(receivedMessage))
            return true;

        // A routing failure makes the whole read count as invalid.
        _logger.LogError("Failed routing message.");
        return false;
    }
}
