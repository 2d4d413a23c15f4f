/*
 * Device change kinds and the device registry contract: initialize and terminate, look up one
 * device or list them all, count them, raise change and loaded events, and record the addresses a
 * device connected from or to. AuthenticationService treats a null GetDevice result as an unknown
 * peer.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Devices;

public enum DeviceChangeType
{
    Added,
    Deleted,
    Disabled,
    Registered,
    Updated
};

public interface IDeviceService
{
    int DeviceCount { get; }

    event Action<DeviceChange>? DeviceChanged;
    event Action? DevicesLoaded;

    Device? GetDevice( int id );
    List<Device> GetDevices( );

    Task InitializeAsync( CancellationToken cancellationToken );

    void Terminate( );

    Task UpdateDeviceConnectionFromAsync( int device, IPAddress address );
    Task UpdateDeviceConnectionToAsync( int device, IPAddress address );
}
