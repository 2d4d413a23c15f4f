/*
 * Contract for asking a given device which device it sees as leader, or telling it which one to
 * use.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Peering.Clients;

internal interface ILeaderServiceClient
{
    Task<int?> GetLeaderAsync( int device, CancellationToken cancellationToken );

    Task SetLeaderAsync( int device, int leaderDeviceNumber, CancellationToken cancellationToken );
}
