/*
 * Elects which of one station's registered, enabled devices does the releasing. This device is
 * primary unless a connected peer on the station has a lower device number. Start loads the
 * station's devices with their connection state, decides once, and then subscribes to device, peer
 * and settings events. Each of those events updates the peer table and decides again. Before Start
 * has run, and after Stop, IsPrimaryStationDevice reads false.
 */
using System.Collections.Generic;
using System.Linq;
using Dorroza.Application;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Devices;
using Dorroza.Settings;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Monitoring.Queue;

internal class PrimaryStationDeviceTracker : IPrimaryStationDeviceTracker
{
    public PrimaryStationDeviceTracker(int station, IDeviceService deviceService, IPeerService peerService, ISettingsService settingsService, IDeviceHostConfigProperties hostDevice, ILogger logger)
    {
        _deviceService = deviceService;
        _hostDevice = hostDevice.Number;
        _logger = logger;
        _otherStationDevices = [];
        _peerService = peerService;
        _settingsService = settingsService;
        _station = station;
    }

    public bool IsPrimaryStationDevice => _isPrimaryStationDevice ?? false;

    /// <summary>
    /// Maps each peer device number to whether it is currently connected; the host device is never
    /// in it.
    /// </summary>
    internal IReadOnlyDictionary<int, bool> OtherStationDevices => _otherStationDevices;

    public void Start()
    {
        foreach (var device in _settingsService.GetDevices().Where(i => i.Station == _station))
            AddOtherStationDevice(device.Number);
        CheckStationDevices();
        _deviceService.DeviceChanged += DeviceService_DeviceChanged;
        _peerService.PeerConnected += PeerService_PeerConnected;
        _peerService.PeerDisconnected += PeerService_PeerDisconnected;
        _settingsService.DeviceChanged += SettingsService_DeviceChanged;
    }

    public void Stop()
    {
        _deviceService.DeviceChanged -= DeviceService_DeviceChanged;
        _peerService.PeerConnected -= PeerService_PeerConnected;
        _peerService.PeerDisconnected -= PeerService_PeerDisconnected;
        _settingsService.DeviceChanged -= SettingsService_DeviceChanged;
        _otherStationDevices.Clear();
        _isPrimaryStationDevice = false;
    }

    /// <summary>
    /// Skips the host and any device that is missing, deleted, disabled or unregistered, and
    /// returns whether the device was added.
    /// </summary>
    private bool AddOtherStationDevice(int deviceNumber)
    {
        if (!IsValidPeerDevice(deviceNumber))
            return false;

        var connected = _peerService.IsPeerConnected(deviceNumber);
        _otherStationDevices.Add(deviceNumber, connected);

        return true;
    }

    private void CheckStationDevices()
    {
        // FirstOrDefault yields 0 when no peer is connected, which counts as no competitor.
        // Example: host 5 with peers 3 and 7 connected defers to 3, while host 2 stays primary.
        var connectedStationDevice = _otherStationDevices.Where(i => i.Value).Select(i => i.Key).OrderBy(i => i).FirstOrDefault();
        if (connectedStationDevice == 0 || _hostDevice < connectedStationDevice)
        {
            // Compares against true rather than testing for false, so the first decision, made
            // while the field is still null, is logged too.
            if (_isPrimaryStationDevice != true)
            {
                _logger.LogInformation("This Device releasing {ItemType} for station.", GetStationItemsText());
                _isPrimaryStationDevice = true;
            }
        }
        else if (_isPrimaryStationDevice != false)
        {
            _logger.LogInformation("Device {Number} releasing {ItemType} for station.", connectedStationDevice, GetStationItemsText());
            _isPrimaryStationDevice = false;
        }
    }

    private void DeviceService_DeviceChanged(DeviceChange change)
    {
        OnDeviceChanged(change.Device);
    }

    private string GetStationItemsText()
    {
        var stationSettings = _settingsService.GetStation(_station, true);
        if (stationSettings.Type == StationType.Expo)
            return "expo orders";

        return "make items";
    }

    private bool IsValidPeerDevice(int deviceNumber)
    {
        if (deviceNumber == _hostDevice)
            return false;

        var deviceSettings = _deviceService.GetDevice(deviceNumber);
        if (deviceSettings == null)
            return false;

        if (deviceSettings.IsDeleted || deviceSettings.IsDisabled || !deviceSettings.IsRegistered)
            return false;

        return true;
    }

    public void OnDeviceChanged(int deviceNumber)
    {
        // Handles three cases. A tracked device on this station is dropped if it has become
        // invalid, an untracked one is added if valid, and a device no longer assigned here is
        // removed. Station membership comes from settings, while validity comes from the device
        // service.
        var deviceSettings = _settingsService.GetDevice(deviceNumber, false);
        if (deviceSettings?.Station == _station)
        {
            if (_otherStationDevices.ContainsKey(deviceNumber))
            {
                if (!IsValidPeerDevice(deviceNumber))
                {
                    _otherStationDevices.Remove(deviceNumber);
                    CheckStationDevices();
                }
            }
            else if (AddOtherStationDevice(deviceNumber))
                CheckStationDevices();
        }
        else if (_otherStationDevices.Remove(deviceNumber))
            CheckStationDevices();
    }

    private void PeerService_PeerDisconnected(int device)
    {
        // Connection changes of untracked devices, including this host, are ignored.
        if (_otherStationDevices.ContainsKey(device))
        {
            _otherStationDevices[device] = false;
            CheckStationDevices();
        }
    }

    private void PeerService_PeerConnected(int device)
    {
        if (_otherStationDevices.ContainsKey(device))
        {
            _otherStationDevices[device] = true;
            CheckStationDevices();
        }
    }

    private void SettingsService_DeviceChanged(int deviceNumber)
    {
        OnDeviceChanged(deviceNumber);
    }

    private readonly IDeviceService _deviceService;
    private readonly int _hostDevice;
    private bool? _isPrimaryStationDevice;
    private readonly ILogger _logger;
    private readonly Dictionary<int, bool> _otherStationDevices;
    private readonly IPeerService _peerService;
    private readonly ISettingsService _settingsService;
    private readonly int _station;
}
