namespace Dorroza.Communication.Peer.Peering;

internal interface IMonitoringService
{
    void Start( );
    void Stop( );
}
