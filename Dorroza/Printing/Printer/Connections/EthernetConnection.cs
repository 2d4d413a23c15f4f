/*
 * Talks to a printer over a TCP socket and turns socket errors and timeouts into PrinterException.
 * Each connect, send and receive runs under a token that is linked to the caller's and cancelled
 * after five seconds. A cancellation by the caller is rethrown unchanged, while an expired timer
 * becomes a "Timeout" PrinterException. SendAsync and ReceiveAsync use the socket that
 * ConnectAsync creates, so a connect must succeed first. The address follows the settings service
 * from the next connect on, while the port stays fixed.
 */
using System.Net;
using System.Net.Sockets;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Sockets;

namespace Dorroza.Printing.Printer.Connections;

internal class EthernetConnection : IPrinterConnection, IDisposable
{
    /// <summary>
    /// Applies separately to each operation. For example, a receive that gets no bytes within 5000
    /// ms while the caller's token is still live throws PrinterException("Timeout").
    /// </summary>
    private const int CommunicationTimeoutMilliseconds = 5000;

    private IPAddress? _ipAddress;
    private readonly ILogger _logger;
    private readonly int _port;
    /// <summary>
    /// Null when the connection has never connected, after a failed connect, or after a successful
    /// close. IsConnected reads false in all of these cases.
    /// </summary>
    private ISocket? _socket;
    private readonly ISocketFactory _socketFactory;
    /// <summary>
    /// Number of the endpoint setting this connection follows. Only change events that carry this
    /// number update the address.
    /// </summary>
    private readonly int _ipEndpointSetting;
    private readonly ISettingsService _settingsService;

    public string Description
    {
        get
        {
            return $"{_ipAddress}:{_port}";
        }
    }

    public bool IsConnected
    {
        get
        {
            return _socket?.Connected ?? false;
        }
    }

    public string Name
    {
        get
        {
            return _ipAddress!.ToString();
        }
    }

    public EthernetConnection(IPEndpoint ipEndpoint, int port, ISocketFactory socketFactory, ISettingsService settingsService, ILogger logger)
    {
        _port = port;
        _ipAddress = ipEndpoint.IPAddress;
        _socketFactory = socketFactory;
        _ipEndpointSetting = ipEndpoint.Number;
        _settingsService = settingsService;
        _logger = logger;

        _settingsService.IPEndpointChanged += SettingsService_IPEndpointChanged;
    }

    public async Task ConnectAsync(CancellationToken cancellationToken)
    {
        CheckConfiguration();
        // A live socket is an error. A socket that is no longer connected is closed instead, so
        // the connection can be opened again.
        if (_socket != null)
        {
            if (_socket.Connected)
            {
                throw new InvalidOperationException("Already connected.");
            }
            else
            {
                CloseSocket();
            }
        }
        _socket = _socketFactory.CreateSocket(SocketType.Stream, ProtocolType.Tcp);
        // Disables Nagle batching, so small printer commands go out at once.
        _socket.NoDelay = true;

        using var cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        cancellationSource.CancelAfter(CommunicationTimeoutMilliseconds);

        var success = false;
        try
        {
            await _socket.ConnectAsync(_ipAddress!, _port, cancellationSource.Token);
            success = true;
        }
        catch (SocketException ex)
        {
            throw new PrinterException(ex.Message);
        }
        catch (OperationCanceledException)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                throw;
            }
            throw new PrinterException("Timeout");
        }
        finally
        {
            // Any failure, including cancellation, disposes the half-made socket and clears the
            // field. The next ConnectAsync then starts fresh, and IsConnected reads false.
            if (!success)
            {
                _socket?.Dispose();
                _socket = null;
            }
        }
    }

    public void Disconnect()
    {
        if (_socket != null)
        {
            if (_socket.Connected)
            {
                try
                {
                    // A shutdown failure is only logged, so the socket is still closed below.
                    _socket.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException ex)
                {
                    _logger.LogWarning("Failed to shutdown socket: {Message}", ex.Message);
                }
            }
            CloseSocket();
        }
    }

    public void Dispose()
    {
        _socket?.Dispose();

        _settingsService.IPEndpointChanged -= SettingsService_IPEndpointChanged;

        GC.SuppressFinalize(this);
    }

    public async Task<byte[]> ReceiveAsync(CancellationToken cancellationToken)
    {
        // Reads once, at most 1024 bytes. A longer reply takes several calls, and each result
        // holds only the bytes that were actually read.
        var buffer = new byte[1024];
        using var cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        cancellationSource.CancelAfter(CommunicationTimeoutMilliseconds);

        int count;
        try
        {
            count = await _socket!.ReceiveAsync(buffer, cancellationSource.Token);
        }
        catch (SocketException ex)
        {
            throw new PrinterException(ex.Message);
        }
        catch (OperationCanceledException)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                throw;
            }
            throw new PrinterException("Timeout");
        }
        // On a stream socket, zero bytes means the peer closed the connection, which is reported
        // as a PrinterException.
        if (count == 0)
        {
            throw new PrinterException("No data received.");
        }

        var data = new byte[count];
        Array.Copy(buffer, data, count);
        return data;
    }

    public async Task SendAsync(byte[] data, CancellationToken cancellationToken)
    {
        using var cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        cancellationSource.CancelAfter(CommunicationTimeoutMilliseconds);

        int sent;
        try
        {
            sent = await _socket!.SendAsync(data, cancellationSource.Token);
        }
        catch (SocketException ex)
        {
            throw new PrinterException(ex.Message);
        }
        catch (OperationCanceledException)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                throw;
            }
            throw new PrinterException("Timeout");
        }

        // A partial send counts as a failure, and the unsent bytes are not retried.
        if (sent != data.Length)
        {
            throw new PrinterException($"Sent {sent} bytes when attempting {data.Length}.");
        }
    }

    private void CheckConfiguration()
    {
        if (_ipAddress == null)
        {
            throw new PrinterException("IP address not set.");
        }
        if (_port == 0)
        {
            throw new PrinterException("Port not set.");
        }
    }

    private void CloseSocket()
    {
        try
        {
            _socket?.Close();
            _socket = null;
        }
        catch (SocketException ex)
        {
            _logger.LogWarning("Failed to close socket: {Message}", ex.Message);
        }
    }

    private void SettingsService_IPEndpointChanged(int ipEndpointSetting)
    {
        // Events for other endpoint settings are ignored. If the endpoint is removed, the previous
        // address stays. An open socket is not moved to the new address.
        if (_ipEndpointSetting == ipEndpointSetting)
        {
            var ipEndpoint = _settingsService.GetIPEndpoint(ipEndpointSetting);
            if (ipEndpoint == null)
            {
                _logger.LogError("IPEndpoint {ipEndpointSetting} not found", ipEndpointSetting);
                return;
            }
            _ipAddress = ipEndpoint.IPAddress;
        }
    }
}
