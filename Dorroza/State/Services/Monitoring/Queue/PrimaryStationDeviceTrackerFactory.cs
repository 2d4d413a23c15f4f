/*
 * Builds a device tracker for one station number by passing the injected device, peer, settings,
 * host device and logger services to a new PrimaryStationDeviceTracker. The factory keeps no
 * per-station state, so each CreateTracker call returns a separate tracker that shares only these
 * services with the others.
 */
using Microsoft.Extensions.Logging;
using Dorroza.Application;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Devices;
using Dorroza.Settings;
using System;
using System.Collections.Generic;

namespace Dorroza.State.Services.Monitoring.Queue;

/// <summary>
/// Concrete implementation of <see cref="IPrimaryStationDeviceTrackerFactory"/>.
/// </summary>
internal class PrimaryStationDeviceTrackerFactory : IPrimaryStationDeviceTrackerFactory
{
    // =========================================================================
    // FIELDS
    // =========================================================================

    private readonly IDeviceService _deviceService;
    private readonly IDeviceHostConfigProperties _hostDevice;
    private readonly ILogger _logger;
    private readonly IPeerService _peerService;
    private readonly ISettingsService _settingsService;

    // =========================================================================
    // METHODS
    // =========================================================================

    public PrimaryStationDeviceTrackerFactory(
        IDeviceService deviceService,
        IPeerService peerService,
        ISettingsService settingsService,
        IDeviceHostConfigProperties hostDevice,
        ILogger<QueueMonitor> logger)
    {
        // Data validation

        // Action
        _deviceService = deviceService;
        _hostDevice = hostDevice;
        // The logger arrives as ILogger<QueueMonitor>, so every tracker made here logs under the
        // queue monitor category rather than its own.
        _logger = logger;
        _peerService = peerService;
        _settingsService = settingsService;
    }

    /// <inheritdoc />
    public IPrimaryStationDeviceTracker CreateTracker(int station)
    {
        // A new tracker is built on every call, so calling twice for the same station gives two
        // independent trackers.
        return new PrimaryStationDeviceTracker(
            station,
            _deviceService,
            _peerService,
            _settingsService,
            _hostDevice,
            _logger);
    }
}
