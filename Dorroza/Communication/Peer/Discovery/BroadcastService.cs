/*
 * Periodically sends a fixed 18-byte UDP datagram to the limited broadcast address on the
 * configured port, announcing this host's site identifier and device number. Enable checks the
 * settings, creates a UDP client and a timer that calls Broadcast with a due time of 0 and a
 * period of the configured interval. Disable disposes the timer, then closes the client under the
 * lock. The lock guards the client reference that the timer callback and Disable share, so a late
 * tick either sends on a live client or finds it null.
 */
using Dorroza.Application;
using Dorroza.Logging;
using Dorroza.Net.Sockets;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Dorroza.Communication.Peer.Discovery;

/// <summary>
/// Instances of this type broadcast that a host device exists.
/// </summary>
/// <param name="settings">Settings.</param>
/// <param name="clientFactory">UDP client factory.</param>
/// <param name="hostDevice">
/// A service for accessing host device configuration properties.
/// </param>
/// <param name="logger">The logger.</param>
/// <param name="timerFactory">The timer factory.</param>
internal class BroadcastService(
    BroadcastSettings settings,
    IUdpClientFactory clientFactory,
    ITimerFactory timerFactory,
    IDeviceHostConfigProperties hostDevice,
    ILogger<BroadcastService> logger)
    : IBroadcastService, IDisposable
{
    private IUdpClient? _client;
    private readonly IUdpClientFactory _clientFactory = clientFactory;
    /// <summary>
    /// The payload is read from the host device only once, at construction, and reused for every
    /// send.
    /// </summary>
    private readonly byte[] _data = BuildData(hostDevice);
    /// <summary>
    /// Enable throws while this is set, and Disable does nothing while it is clear.
    /// </summary>
    private bool _enabled;
    private readonly Lock _lockObject = new();
    private readonly ILogger _logger = logger;
    private readonly BroadcastSettings _settings = settings;
    private ITimer? _timer;
    private readonly ITimerFactory _timerFactory = timerFactory;

    /// <inheritdoc/>
    public void Disable()
    {
        if (_enabled)
        {
            _enabled = false;

            // The timer goes before the client, and a callback still running then finds _client
            // null under the lock.
            _timer!.Dispose();
            _timer = null;

            // Taking the lock keeps Close and Dispose from interleaving with a Send in Broadcast.
            using (_lockObject.EnterScope())
            {
                _client!.Close();
                _client.Dispose();
                _client = null;
            }
        }
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        Disable();
        GC.SuppressFinalize(this);
    }

    /// <inheritdoc/>
    public void Enable()
    {
        _logger.LogTrace("In Enable");

        if (_enabled)
            throw new InvalidOperationException("Already enabled");

        // Valid ports are 1 to 65535; 0 is rejected as well.
        if (_settings.Port <= 0 || _settings.Port > 65535)
            throw new ArgumentException("Invalid port value.");
        if (_settings.IntervalMilliseconds <= 0)
            throw new ArgumentException("Invalid interval value.");

        _enabled = true;

        _client = _clientFactory.CreateUdpClient();
        _timer = _timerFactory.CreateTimer(Broadcast, null, 0, _settings.IntervalMilliseconds);
    }

    /// <summary>
    /// Broadcast our general existence.
    /// </summary>
    internal void Broadcast(object? state)
    {
        _logger.LogTrace("In BroadcastAsync");

        try
        {
            var remoteEndPoint = new IPEndPoint(IPAddress.Broadcast, _settings.Port);

            _logger.LogDebug("Broadcasting device existence.");

            // If Disable has already cleared the client, length stays null, which differs from 18
            // and is logged as an error below.
            int? length = null;
            using (_lockObject.EnterScope())
            {
                length = _client?.Send(_data, _data.Length, remoteEndPoint);
            }

            if (length != _data.Length)
                _logger.LogError("Supposed to send {Length} bytes but only sent {Sent}.", _data.Length, length);
        }
        catch (SocketException exception)
        {
            // Catching here keeps the exception out of the timer callback, and the next tick tries
            // again.
            _logger.LogWarning("Peer discovery broadcast failed: {Error}.", exception.Message);
        }
        catch (Exception exception)
        {
            _logger.LogAndReportError(exception, "Unexpected exception during peer discovery broadcasting.");
        }
    }

    /// <summary>
    /// Layout: byte 0 is message type 0x02, bytes 1 to 16 are the site Guid's byte form, and byte
    /// 17 is the device number cast to a byte, so 300 becomes 44; ListenerService parses this same
    /// layout.
    /// </summary>
    private static byte[] BuildData(IDeviceHostConfigProperties hostDevice)
    {
        var data = new byte[18];
        data[0] = 0x02; // Message type.
        Array.Copy(hostDevice.Site.ToByteArray(), 0, data, 1, 16);
        data[^1] = (byte)hostDevice.Number;
        return data;
    }
}
