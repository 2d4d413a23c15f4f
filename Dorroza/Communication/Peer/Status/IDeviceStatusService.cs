/*
 * Contract for a device status service that is started and stopped.
 */
namespace Dorroza.Communication.Peer.Status;

internal interface IDeviceStatusService
{
    void Start( );
    void Stop( );
}
