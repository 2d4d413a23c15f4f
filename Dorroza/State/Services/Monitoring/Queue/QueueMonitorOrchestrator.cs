/*
 * Keeps the running queue monitors in line with the settings of the host device. Start subscribes
 * to device, station, printer and state-loaded events, caches the host device settings and its
 * printer numbers, then starts a monitor for each station that ShouldMonitor accepts. A physical
 * station is monitored when it is the host device's station and the device is enabled; a virtual
 * station is monitored when the device has a station and the virtual station's printer belongs to
 * the host device. Change handlers adjust only the affected monitors, while a state reload stops
 * every monitor and rebuilds the set. _monitors is the one list of running monitors, which
 * GetMonitor expects to hold at most one per station number.
 */
using Microsoft.Extensions.Logging;
using Dorroza.Application;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.State.Services.Monitoring.Queue;
using Station = Dorroza.Settings.Site.Station;

internal class QueueMonitorOrchestrator : IQueueMonitorOrchestrator
{
    // =========================================================================
    // FIELDS
    // =========================================================================

    private DeviceSettings _deviceSettings;
    /// <summary>
    /// Only the host device number is kept; every handler compares incoming numbers against it.
    /// </summary>
    private readonly int _hostDevice;
    private readonly ILogger _logger;
    private readonly IQueueMonitorFactory _monitorFactory;
    private readonly List<IQueueMonitor> _monitors;
    /// <summary>
    /// Printer numbers assigned to the host device; ShouldMonitor and the printer handler use it to
    /// decide which virtual stations are monitored.
    /// </summary>
    private readonly HashSet<int> _printers;
    private readonly ISettingsService _settingsService;
    private readonly IState _state;

    // =========================================================================
    // PROPERTIES
    // =========================================================================

    public int MonitorCount => _monitors.Count;

    public int PrinterCount => _printers.Count;

    // =========================================================================
    // METHODS
    // =========================================================================

    public QueueMonitorOrchestrator(
        IQueueMonitorFactory monitorFactory,
        IState state,
        ISettingsService settingsService,
        IDeviceHostConfigProperties hostDevice,
        ILogger<QueueMonitor> logger)
    {
        // Data validation

        // Action
        _hostDevice = hostDevice.Number;
        _logger = logger;
        _monitorFactory = monitorFactory;
        _monitors = new List<IQueueMonitor>();
        _printers = new HashSet<int>(); 
        _settingsService = settingsService;
        _state = state;
    }

    /// <inheritdoc />
    public void Start()
    {
        // Add change event handlers.
        _settingsService.DeviceChanged += SettingsService_DeviceChanged;
        _settingsService.StationChanged += SettingsService_StationChanged;
        _settingsService.PrinterChanged += SettingsService_PrinterChanged;

        _state.StateLoaded += State_StateLoaded;

        // Populate current station settings.
        _deviceSettings = _settingsService.GetDevice(_hostDevice);
        // Duplicate printer numbers collapse in the HashSet, so PrinterCount counts distinct
        // printers.
        foreach (var printer in _settingsService.GetPrinters(_hostDevice))
        {
            _printers.Add(printer.Number);
        }

        // Start the monitors.
        StartMonitors();
    }

    /// <inheritdoc />
    public void Stop()
    {
        // Remove change event handlers.
        _settingsService.DeviceChanged -= SettingsService_DeviceChanged;
        _settingsService.StationChanged -= SettingsService_StationChanged;
        _settingsService.PrinterChanged -= SettingsService_PrinterChanged;

        _state.StateLoaded -= State_StateLoaded;

        // Stop all the monitors.
        StopMonitors();
    }

    private IQueueMonitor GetMonitor(int stationNumber)
    {
        // Returns null when no monitor runs for the number; SingleOrDefault throws if two monitors
        // share it.
        return _monitors.SingleOrDefault(i => i.Station.Number == stationNumber);
    }

    private void SettingsService_DeviceChanged(int deviceNumber)
    {
        if (deviceNumber == _hostDevice)
        {
            // Fetch new station settings.
            var deviceSettings = _settingsService.GetDevice(deviceNumber, true);

            // See if the monitor needs to be stopped and/or started.
            var monitor = _deviceSettings?.Station != null ? GetMonitor(_deviceSettings.Station.Value) : null;
            var hadStation = _deviceSettings?.Station != null;
            // Example: the old station 3 is running and the new settings name station 5, so 3 != 5
            // stops monitor 3 and starts 5. If the old station 3 had no monitor because the device
            // was disabled, null != 3 holds and station 3 starts. If both stations are null and
            // the device is enabled, nothing changes.
            if (monitor?.Station.Number != deviceSettings.Station || deviceSettings.Disabled)
            {
                // Stop the current monitor if active.
                if (monitor != null)
                {
                    StopMonitor(monitor);
                }

                // Start new monitor if device station is active.
                if (deviceSettings.Station != null && !deviceSettings.Disabled)
                {
                    // The station is looked up again because device settings carry only its
                    // number.
                    var station = _settingsService.GetStation(deviceSettings.Station.Value);
                    if (station == null)
                    {
                        _logger.LogWarning("Unable to create queue monitor for unknown station {Station}.", deviceSettings.Station);
                    }
                    else
                    {
                        StartMonitor(station);
                    }
                }
            }

            // The cache must be replaced before the virtual loop below, because ShouldMonitor
            // reads _deviceSettings.
            _deviceSettings = deviceSettings;

            // Virtual station monitors depend on the device having a station, so they follow it.
            if (hadStation != (deviceSettings.Station != null))
            {
                // This loop runs only when the device gains or loses a station. Example: with no
                // station before and station 4 now, every virtual station whose printer is a host
                // printer starts; when the station is cleared, every running virtual monitor
                // stops.
                foreach (var station in _settingsService.GetStations().Where(i => i.IsVirtual))
                {
                    var virtualMonitor = GetMonitor(station.Number);
                    var shouldMonitor = ShouldMonitor(station);
                    if (shouldMonitor && virtualMonitor == null)
                    {
                        StartMonitor(station);
                    }
                    else if (!shouldMonitor && virtualMonitor != null)
                    {
                        StopMonitor(virtualMonitor);
                    }
                }
            }
        }
    }

    private void SettingsService_PrinterChanged(int printerNumber)
    {
        var printer = _settingsService.GetPrinter(printerNumber);
        // A deleted printer comes back null, leaves newHostPrinter false, and takes the removal
        // path if it was a host printer.
        var currentHostPrinter = _printers.Contains(printerNumber);
        var newHostPrinter = false;
        if (printer != null)
        {
            newHostPrinter = printer.Device == _hostDevice;
        }

        if (newHostPrinter != currentHostPrinter)
        {
            if (newHostPrinter)
            {
                // Printer has been added as a host device printer, so start
                // queue monitors for linked virtual stations.
                _printers.Add(printerNumber);

                // A monitor is started for every virtual station linked to this printer.
                var stations = _settingsService.GetStations().Where(i => i.IsVirtual && i.Printer == printerNumber);
                foreach (var station in stations)
                {
                    StartMonitor(station);
                }
            }
            else
            {
                // Printer has been removed as a host device printer, so stop
                // queue monitors for linked virtual stations.
                _printers.Remove(printerNumber);

                // ToList copies the matches first because StopMonitor removes from _monitors,
                // which would break enumeration of the live list. Any running monitor whose
                // station uses this printer is stopped, whether the station is virtual or not.
                var monitors = _monitors.Where(i => i.Station.Printer == printerNumber).ToList();
                foreach (var monitor in monitors)
                {
                    StopMonitor(monitor);
                }
            }
        }
    }

    private void SettingsService_StationChanged(int stationNumber)
    {
        var station = _settingsService.GetStation(stationNumber);
        var monitor = GetMonitor(stationNumber);
        var currentMonitor = monitor != null;

        // A null station means it was deleted, and no replacement monitor is started.
        if (station == null)
        {
            // Station deleted, stop monitor if running.
            if (currentMonitor)
            {
                StopMonitor(monitor);
            }
            return;
        }

        // Determine if monitor should exist.
        var newMonitor = ShouldMonitor(station);

        // Example: a virtual station newly linked to a host printer has no monitor and should have
        // one, so it starts; if its printer moves to another device it has one and should not, so
        // it stops.
        if (newMonitor != currentMonitor)
        {
            if (newMonitor)
            {
                StartMonitor(station);
            }
            else
            {
                StopMonitor(monitor);
            }
        }
        else if (newMonitor && monitor.Station.Type != station.Type)
        {
            // Station type has changed, requiring a new monitor to be created.
            StopMonitor(monitor);

            // The old monitor is stopped and removed before the new one is added, because the
            // factory chooses expo or make by station type and the list must not hold two monitors
            // with the same number.
            StartMonitor(station);
        }
    }

    private bool ShouldMonitor(Station station)
    {
        // Without a device station nothing is monitored, virtual stations included.
        if (_deviceSettings?.Station == null)
        {
            return false;
        }

        // The device station and a physical station share the same number, so are tied together.
        if (!station.IsVirtual && _deviceSettings?.Station == station.Number && !_deviceSettings.Disabled)
        {
            // A physical station is accepted only when it is the host device's own station and the
            // device is enabled.
            return true;
        }

        // Virtual stations only monitor when linked to a device printer.
        if (station.IsVirtual && station.Printer != null && _printers.Contains(station.Printer.Value))
        {
            // A virtual station is accepted through any host printer, whatever number the device
            // station has.
            return true;
        }

        return false;
    }

    private void StartMonitor(Station station)
    {
        // The factory fetches the station's queue from state, so every new monitor sees the queue
        // as it is now.
        var monitor = _monitorFactory.CreateMonitor(station);

        monitor.Start();

        // The monitor is started before it is added to the list, so a Start that throws leaves
        // nothing recorded.
        _monitors.Add(monitor);
    }

    private void StartMonitors()
    {
        // Where is lazy, so ShouldMonitor runs for each station while the loop enumerates.
        var stations = _settingsService.GetStations().Where(ShouldMonitor);

        foreach (var station in stations)
        {
            StartMonitor(station);
        }
    }

    private void State_StateLoaded()
    {
        // Stop and reload queues.
        StopMonitors();
        // A reload rebuilds every monitor so each one is created again against the newly loaded
        // queues.
        StartMonitors();
    }

    private void StopMonitor(IQueueMonitor monitor)
    {
        monitor.Stop();
        // Remove matches by reference, so only this monitor instance leaves the list.
        _monitors.Remove(monitor);
    }

    private void StopMonitors()
    {
        // The list is only cleared after the loop ends, so iterating it directly is fine here.
        foreach (var monitor in _monitors)
        {
            monitor.Stop();
        }
        _monitors.Clear();
    }
}
