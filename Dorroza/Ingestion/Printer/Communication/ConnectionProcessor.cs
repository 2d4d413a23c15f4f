/*
 * Serves one accepted connection by reading bytes into a growing buffer and feeding them to the
 * command processor, then sending back any reply it produces. ProcessAsync repeats ReceiveAsync
 * under a per-round idle timeout. ReceiveAsync appends what arrives and calls ProcessReceivedAsync
 * until a command is incomplete or the connection drops. ProcessReceivedAsync strips leading zero
 * bytes before each command. Unconsumed bytes stay in the buffer, so a command split across reads
 * is retried once more data arrives. The shared client connection holds the peer's IPv4 address
 * while the loop runs.
 */
using Dorroza.Ingestion.Printer.Processing;
using Dorroza.Sockets;
using Microsoft.Extensions.Logging;
using System.Net.Sockets;

namespace Dorroza.Ingestion.Printer.Communication;

internal class ConnectionProcessor: IConnectionProcessor
{
    private const int CommunicationTimeoutSeconds = 300;

    private readonly ByteBuffer _buffer;
    private readonly IClientConnection _clientConnection;
    private readonly ICommandProcessor _commandProcessor;
    /// <summary>
    /// Set when the idle timeout fires, so socket errors from the abandoned receive or from a reply
    /// are not logged as warnings.
    /// </summary>
    private bool _disconnecting;
    private readonly ILogger _logger;
    private readonly ISocket _socket;

    private enum ProcessReceivedResult
    {
        Processed,
        Unknown,
        Disconnected
    }

    public ConnectionProcessor
    (
        ISocket socket,
        ICommandProcessor commandProcessor,
        IClientConnection clientConnection,
        ILogger logger
    )
    {
        _buffer = new();
        _clientConnection = clientConnection;
        _commandProcessor = commandProcessor;
        _logger = logger;
        _socket = socket;
    }

    public ByteBuffer Buffer =>
        _buffer;

    public async Task ProcessAsync(CancellationToken cancellationToken)
    {
        _clientConnection.IPAddress = SocketHelper.GetIP4Address(_socket.RemoteEndPoint);
        // Each receive-and-process round must finish within 300 seconds; a client that stays
        // silent that long makes WaitAsync throw TimeoutException.
        TimeSpan communicationTimeout = TimeSpan.FromSeconds(CommunicationTimeoutSeconds);

        try
        {
            while(!cancellationToken.IsCancellationRequested)
            {
                // Receives until disconnected or an error occurs.
                // Timeout exception expected during idle periods.
                if(!await ReceiveAsync(cancellationToken).WaitAsync(
                    communicationTimeout, cancellationToken))
                {
                    break;
                }
            }
        }
        catch(TimeoutException)
        {
            _logger.LogWarning(
                "Disconnecting printer ingestion caller due to lack of communication."
            );

            // WaitAsync does not stop the underlying receive, which may still fail after the
            // socket is closed below.
            _disconnecting = true;
        }
        finally
        {
            if(_socket.Connected)
            {
                _socket.Shutdown(SocketShutdown.Both);
                _socket.Close();
            }
        }

        _clientConnection.IPAddress = null;
    }

    private async Task<ProcessReceivedResult> 
    ProcessReceivedAsync(CancellationToken cancellationToken)
    {
        SkipNullBytes();

        // Offset equal to Used means every received byte has been consumed, for example when the
        // buffer held only zero bytes.
        if(_buffer.Used == _buffer.Offset)
        {
            return ProcessReceivedResult.Unknown;
        }

        // The processor gets a copy of all unconsumed bytes. For example, after skipping the two
        // zeros in 0,0,A,B,C it sees A,B,C; a BytesUsed of 3 empties the buffer, while a BytesUsed
        // of 2 leaves C for the next round.
        ProcessCommandResult processResult = _commandProcessor.Process(
            _buffer.UsedMemory.ToArray()
        );

        if(processResult.Complete)
        {
            _buffer.AdvanceOffset(processResult.BytesUsed);

            // Force reuse of the buffer, if we have exhausted the buffer.
            if(_buffer.Offset == _buffer.Used)
            {
                _buffer.Reset();
            }

            if(processResult.Reply.Length > 0)
            {
                try
                {
                    await _socket.SendAsync(
                        processResult.Reply,
                        cancellationToken
                    );
                }
                catch(SocketException exception) when
                (
                    exception.SocketErrorCode == SocketError.OperationAborted
                )
                {
                    return ProcessReceivedResult.Disconnected;
                }
                catch(SocketException exception)
                {
                    if(!_disconnecting)
                    {
                        _logger.LogWarning(
                            "Failed sending for printer ingestion: {Message}",
                            exception.Message
                        );
                    }

                    return ProcessReceivedResult.Disconnected;
                }
            }
        }

        return processResult.Complete
        ? ProcessReceivedResult.Processed
        : ProcessReceivedResult.Unknown;
    }

    private async Task<bool> ReceiveAsync(CancellationToken cancellationToken)
    {
        // Grows the buffer to fit everything already pending on the socket, but by at least one
        // byte so the receive never gets an empty buffer.
        _buffer.EnsureCapacity(Math.Max(_socket.Available, 1));

        int bytesRead;
        try
        {
            bytesRead = await _socket.ReceiveAsync(
                _buffer.AvailableMemory,
                cancellationToken
            );
        }
        catch(SocketException exception) when
        (
            exception.SocketErrorCode == SocketError.OperationAborted
        )
        {
            return false;
        }
        catch(SocketException exception)
        {
            if(!_disconnecting)
            {
                _logger.LogWarning(
                    "Failed receiving for printer ingestion: {Message}",
                    exception.Message
                );
            }

            return false;
        }

        if(bytesRead == 0)
        {
            // Disconnected.
            _logger.LogDebug("Read 0 bytes, indicating closed connection.");
            return false;
        }

        _buffer.AdvanceUsed(bytesRead);
        _logger.LogDebug("Received {Count} bytes.", bytesRead);

        ProcessReceivedResult processResult;
        // Keeps parsing while whole commands are found and data remains. An incomplete command
        // returns Unknown, so the caller waits for more bytes to be appended after it.
        do
        {
            processResult = await ProcessReceivedAsync(cancellationToken);
        }
        while(processResult == ProcessReceivedResult.Processed && _buffer.Used > 0);

        // Only a failed send ends the connection here; Unknown still returns true.
        return processResult != ProcessReceivedResult.Disconnected;
    }

    private void SkipNullBytes()
    {
        Span<byte> span = _buffer.UsedMemory.Span;
        int bytesRead = 0;
        while(bytesRead < span.Length && span[bytesRead] == 0)
        {
            ++bytesRead;
        }

        if(bytesRead > 0)
        {
            _buffer.AdvanceOffset(bytesRead);
        }
    }
}
