/*
 * Tracks whether work may run, based on a chosen set of conditions: leadership, a known leader,
 * network availability and, for a leader, a server connection. The constructor computes the
 * starting state, then subscribes only to the change events that its requirement flags depend on.
 * Each handler recomputes the state and raises AllowedChanged only when the result flips. Dispose
 * must run to detach those handlers, and it uses the same flag tests as the constructor.
 */
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Server;

namespace Dorroza.Communication.Peer;

internal class ExecutionGuard : IExecutionGuard, IDisposable
{
    public ExecutionGuard(ExecutionGuardRequirements requirements,
                          ICommunicationStatus communicationStatus,
                          IServerConnectionStatus serverConnectionStatus,
                          ILeaderService leaderService)
    {
        _communicationStatus=communicationStatus;
        _leaderService=leaderService;
        _requirements=requirements;
        _serverConnectionStatus=serverConnectionStatus;

        // Computes the initial state silently. _allowed starts false, so a guard whose conditions
        // already hold becomes allowed without raising AllowedChanged before anyone could
        // subscribe.
        UpdateAllowed(true);

        // Both leader flags and HostConnected read IsLeader, so any of them needs leader-change
        // notifications.
        if(requirements.HasFlag(ExecutionGuardRequirements.Leader)||
           requirements.HasFlag(ExecutionGuardRequirements.LeaderKnown)||
           requirements.HasFlag(ExecutionGuardRequirements.HostConnected))
        {
            _leaderService.IsLeaderChanged+=LeaderService_IsLeaderChanged;
        }

        if(requirements.HasFlag(ExecutionGuardRequirements.NetworkAvailable))
        {
            _communicationStatus.NetworkAvailabilityChanged+=CommunicationStatus_NetworkAvailabilityChanged;
        }

        if(requirements.HasFlag(ExecutionGuardRequirements.HostConnected))
        {
            _serverConnectionStatus.StatusChanged+=ServerConnectionStatus_StatusChanged;
        }
    }

    public bool Allowed => _allowed;

    public event Action<bool>? AllowedChanged;

    public void Dispose()
    {
        // These tests must mirror the constructor's subscription tests, so that every handler
        // added there is removed here.
        if(_requirements.HasFlag(ExecutionGuardRequirements.Leader)||
           _requirements.HasFlag(ExecutionGuardRequirements.LeaderKnown)||
           _requirements.HasFlag(ExecutionGuardRequirements.HostConnected))
        {
            _leaderService.IsLeaderChanged-=LeaderService_IsLeaderChanged;
        }

        if(_requirements.HasFlag(ExecutionGuardRequirements.NetworkAvailable))
        {
            _communicationStatus.NetworkAvailabilityChanged-=CommunicationStatus_NetworkAvailabilityChanged;
        }

        if(_requirements.HasFlag(ExecutionGuardRequirements.HostConnected))
        {
            _serverConnectionStatus.StatusChanged-=ServerConnectionStatus_StatusChanged;
        }
    }

    private void UpdateAllowed(bool initial = false)
    {
        bool newAllowed = CalculateAllowed();

        if(newAllowed!=_allowed)
        {
            _allowed=newAllowed;

            if(!initial)
            {
                AllowedChanged?.Invoke(_allowed);
            }
        }
    }

    /// <summary>
    /// Checks each requested flag in turn and returns false at the first failure; with no flags
    /// set, every check is skipped and the result is true. IsLeader is a nullable bool, so Leader
    /// rejects both false and null, while LeaderKnown rejects only null. Example: with
    /// Leader|NetworkAvailable and IsLeader null, this returns false before the network is read.
    /// </summary>
    private bool CalculateAllowed()
    {
        if(_requirements.HasFlag(ExecutionGuardRequirements.Leader))
        {
            if(_leaderService.IsLeader!=true)
            {
                return false;
            }
        }

        if(_requirements.HasFlag(ExecutionGuardRequirements.LeaderKnown))
        {
            if(_leaderService.IsLeader==null)
            {
                return false;
            }
        }

        if(_requirements.HasFlag(ExecutionGuardRequirements.NetworkAvailable))
        {
            if(!_communicationStatus.IsNetworkAvailable)
            {
                return false;
            }
        }

        // HostConnected only constrains a leader: when IsLeader is false or null, the server
        // connection is not consulted and this check passes.
        if(_requirements.HasFlag(ExecutionGuardRequirements.HostConnected))
        {
            if(_leaderService.IsLeader==true)
            {
                if(!_serverConnectionStatus.IsConnected)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// All three handlers ignore their arguments and re-read every source, so the result reflects
    /// the combined state rather than just the value that changed.
    /// </summary>
    private void LeaderService_IsLeaderChanged(bool? isLeader)
    {
        UpdateAllowed();
    }

    private void ServerConnectionStatus_StatusChanged(object? sender, bool isConnected)
    {
        UpdateAllowed();
    }

    private void CommunicationStatus_NetworkAvailabilityChanged(bool available)
    {
        UpdateAllowed();
    }

    private bool _allowed;
    private readonly ICommunicationStatus _communicationStatus;
    private readonly ILeaderService _leaderService;
    private readonly ExecutionGuardRequirements _requirements;
    private readonly IServerConnectionStatus _serverConnectionStatus;
}
