/*
 * Builds execution guards that share the three status sources held here. Each Create call returns
 * a new, independent ExecutionGuard subscribed to those sources, and the caller owns it and must
 * dispose it to detach its event handlers.
 */
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Server;

namespace Dorroza.Communication.Peer;

internal class ExecutionGuardFactory : IExecutionGuardFactory
{
    public ExecutionGuardFactory(ICommunicationStatus communicationStatus,
                                 IServerConnectionStatus serverConnectionStatus,
                                 ILeaderService leaderService)
    {
        _communicationStatus=communicationStatus;
        _leaderService=leaderService;
        _serverConnectionStatus=serverConnectionStatus;
    }

    public IExecutionGuard Create(ExecutionGuardRequirements requirements)
    {
        return new ExecutionGuard(requirements, _communicationStatus, _serverConnectionStatus, _leaderService);
    }

    private readonly ICommunicationStatus _communicationStatus;
    private readonly ILeaderService _leaderService;
    private readonly IServerConnectionStatus _serverConnectionStatus;
}
