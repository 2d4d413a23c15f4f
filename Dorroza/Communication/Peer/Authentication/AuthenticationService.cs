/*
 * Checks an incoming peer's handshake against this host and the device records, then hands the
 * socket to the peer service to bind it to the claimed device. AuthenticateAsync runs
 * ValidateRequest first, and any failed check ends with Mismatch before the peer service is
 * touched. If the peer service refuses the binding, the result is AlreadyConnected. Otherwise the
 * host's own identity is read and returned with Success. Check failures are logged as errors with
 * the caller's endpoint, while a refused binding is logged only at debug level.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Application;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Peer.Sockets;
using Dorroza.Devices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Authentication;

internal class AuthenticationService : IAuthenticationService
{
    private readonly IDeviceService _deviceService;
    private readonly IDeviceHost _hostDevice;
    private readonly ILogger<AuthenticationService> _logger;
    private readonly IServiceProvider _serviceProvider;
    private readonly ISystemInfo _systemInfo;

    public AuthenticationService( 
        IDeviceHost hostDevice,
        IDeviceService deviceService,
        ISystemInfo systemInfo,
        ILogger<AuthenticationService> logger,
        IServiceProvider serviceProvider )
    {
        _deviceService = deviceService;
        _hostDevice = hostDevice;
        _logger = logger;
        _serviceProvider = serviceProvider;
        _systemInfo = systemInfo;
    }

    /// <summary>
    /// The order matters: the socket is bound only after every identity check passes, and the
    /// host's system id is fetched only after the binding succeeds, so a refused caller gets a
    /// result without host details.
    /// </summary>
    public async Task<AuthenticationResult> AuthenticateAsync( 
        AuthenticationInfo authenticationInfo,
        IPeerSocket socket,
        CancellationToken cancellationToken )
    {
        if ( !ValidateRequest( authenticationInfo, socket.RemoteIPEndPoint ) )
        {
            return new AuthenticationResult
            {
                Code = AuthenticationResultCode.Mismatch
            };
        }

        // The peer service is resolved from the container at call time rather than injected;
        // GetRequiredService throws if it is not registered.
        var peerService = _serviceProvider.GetRequiredService<IPeerServiceInternal>( );
        var result = await peerService.AssociateConnectionAsync( authenticationInfo.SourceDevice, 
            socket, 
            authenticationInfo.ApplicationVersion, 
            authenticationInfo.Platform,
            authenticationInfo.SystemName,
            cancellationToken );

        // A false result from AssociateConnectionAsync is reported as AlreadyConnected, with no
        // host details filled in.
        if ( !result )
        {
            _logger.LogDebug( "Peer already has an associated connection." );

            return new AuthenticationResult
            {
                Code = AuthenticationResultCode.AlreadyConnected
            };
        }
        
        var hostSystemId = await _hostDevice.GetSystemIdAsync( cancellationToken );

        // ProtocolVersion is fixed at 1 here; the ProtocolVersion the caller sent is not read
        // anywhere in this class.
        return new AuthenticationResult
        {
            Code = AuthenticationResultCode.Success,
            ApplicationVersion = _hostDevice.Version,
            AuthCode = _hostDevice.AuthCode,
            Platform = _systemInfo.Platform,
            ProtocolVersion = 1,
            SystemId = hostSystemId,
            SystemName = _systemInfo.DeviceName
        };
    }

    /// <summary>
    /// Returns true only when all eight checks pass, in this order: the request targets this host's
    /// number, the source is not this host's number, the source device exists, is not deleted, is
    /// registered and is not disabled, and its auth code and system id match the stored ones. For
    /// example, with host number 3, a request from 5 to 3 passes the first two checks and then
    /// depends on the record for device 5, while a request from 3 to 3 fails the second check.
    /// </summary>
    private bool ValidateRequest( AuthenticationInfo authenticationInfo, IPEndPoint callerIPEndPoint )
    {
        if ( authenticationInfo.DestinationDevice != _hostDevice.Number )
        {
            _logger.LogError( "Device {SourceDevice} at {CallerEndPoint} attempting to connect to this device as Device {DestinationDevice}.",
                authenticationInfo.SourceDevice,
                callerIPEndPoint,
                authenticationInfo.DestinationDevice );

            return false;
        }

        if ( authenticationInfo.SourceDevice == _hostDevice.Number )
        {
            _logger.LogError( "Device {SourceDevice} at {CallerEndPoint} attempting to connect with the same number as this device.",
                authenticationInfo.SourceDevice,
                callerIPEndPoint );

            return false;
        }

        var device = _deviceService.GetDevice( authenticationInfo.SourceDevice );

        // A null result is treated as an unknown peer and rejected before any flag is read.
        if ( device is null )
        {
            _logger.LogError( "Unknown Peer {Device} attempting to connect from {CallerEndPoint}.", 
                authenticationInfo.SourceDevice, 
                callerIPEndPoint );

            return false;
        }

        if ( device.IsDeleted )
        {
            _logger.LogError( "Deleted Peer {Device} attempting to connect from {CallerEndPoint}.",
                authenticationInfo.SourceDevice,
                callerIPEndPoint );

            return false;
        }

        if ( !device.IsRegistered )
        {
            _logger.LogError( "Unregistered Peer {Device} attempting to connect from {CallerEndPoint}.",
                authenticationInfo.SourceDevice,
                callerIPEndPoint );

            return false;
        }

        if ( device.IsDisabled )
        {
            _logger.LogError( "Disabled Peer {Device} attempting to connect from {CallerEndPoint}.", 
                authenticationInfo.SourceDevice, 
                callerIPEndPoint );

            return false;
        }

        // This check and the system id check both use string !=, which is ordinal and
        // case-sensitive; two nulls compare equal and pass.
        if ( authenticationInfo.AuthCode != device.AuthCode )
        {
            _logger.LogError( "Peer {Device} at {CallerEndPoint} attempting to connect with invalid auth code.", 
                authenticationInfo.SourceDevice, 
                callerIPEndPoint );

            return false;
        }

        if ( authenticationInfo.SystemId != device.SystemId )
        {
            _logger.LogError( "Peer {Device} at {CallerEndPoint} attempting to connect with invalid system id.", 
                authenticationInfo.SourceDevice, 
                callerIPEndPoint );

            return false;
        }

        return true;
    }
}
