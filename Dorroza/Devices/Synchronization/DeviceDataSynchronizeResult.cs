/*
 * Pairs a success flag with the list of device changes. The list is stored as passed, so later
 * changes to it by the caller show through.
 */
using System.Collections.Generic;

namespace Dorroza.Devices.Synchronization;

internal class DeviceDataSynchronizeResult
{
    private readonly List<DeviceChange> _deviceChanges;
    private readonly bool _success;

    internal List<DeviceChange> DeviceChanges => _deviceChanges;

    internal bool Success => _success;

    internal DeviceDataSynchronizeResult(bool success, List<DeviceChange> deviceChanges)
    {
        _deviceChanges = deviceChanges;
        _success = success;
    }
}
