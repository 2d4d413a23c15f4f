/*
 * Brings this device's event store in line with the leader's. ExecuteAsync fetches the leader's
 * event summary and the local one, and lets EventComparer work out what each side lacks. It
 * reconciles events first, then ignored-event lists, and only after both succeed does it report
 * status to the leader through SetPeerStatusAsync. Within each stage the push to the leader runs
 * before the pull from it, and a failed push skips the pull. The progress callback is passed only
 * to the task that pulls events.
 */
namespace Dorroza.State.Services.Synchronization.Tasks.Leader;

using Dorroza.Communication.Peer.Peering;
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Peering;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

internal class SynchronizeLeaderEventsTask : ISynchronizeLeaderEventsTask
{
    private readonly int _leaderDevice;
    private readonly IEventsServiceClient _leaderEvents;
    private readonly IEventService _localEvents;
    private readonly ILogger _logger;
    private readonly ISynchronizationTaskFactory _taskFactory;

    public SynchronizeLeaderEventsTask(
        int leaderDevice,
        IEventsServiceClient leaderEvents,
        IEventService localEvents,
        ISynchronizationTaskFactory taskFactory,
        ILogger logger)
    {
        _leaderDevice = leaderDevice;
        _leaderEvents = leaderEvents;
        _localEvents = localEvents;
        _logger = logger;
        _taskFactory = taskFactory;
    }

    public async Task<SynchronizationStatus> ExecuteAsync(CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null)
    {
        var leaderSummary = await _leaderEvents.GetSummaryAsync(_leaderDevice, cancellationToken);
        // If the leader summary is missing, the task stops before doing any local work.
        if (leaderSummary == null)
        {
            _logger.LogError("Failed obtaining event summaries from leader.");
            return SynchronizationStatus.GeneralError;
        }

        var localSummary = await _localEvents.GetSummaryAsync(cancellationToken);

        var reconcileStatus = await ReconcileEventsAsync(leaderSummary, localSummary, cancellationToken, onPullProgress);
        if (reconcileStatus != SynchronizationStatus.Success)
        {
            return reconcileStatus;
        }

        // Reached only after reconciliation succeeds, so the leader is told this peer's status
        // only once events and ignores match.
        if (!await SetSynchronizationStatusAsync(cancellationToken))
        {
            return SynchronizationStatus.GeneralError;
        }

        return SynchronizationStatus.Success;
    }

    private async Task<SynchronizationStatus> ProcessEventNeedsAsync(List<EventRequest> localNeeds, List<EventRequest> leaderNeeds, CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null)
    {
        bool isSuccess = true;

        if (leaderNeeds.Count > 0)
        {
            // isSuccess starts true, so this is simply the push result. A failed push returns
            // GeneralError without pulling.
            isSuccess &= await PushEventsToLeaderAsync(leaderNeeds, cancellationToken);
        }

        if (!isSuccess)
            return SynchronizationStatus.GeneralError;

        if (localNeeds.Count > 0)
        {
            // A non-success status from the pull task is returned unchanged instead of being
            // mapped to GeneralError.
            var pulled = await PullLeaderEventsAsync(localNeeds, cancellationToken, onPullProgress);
            if (pulled != SynchronizationStatus.Success)
            {
                return pulled;
            }
        }

        return SynchronizationStatus.Success;
    }

    private async Task<bool> ProcessIgnoreNeedsAsync(List<EventIdentifier> localNeeds, List<EventIdentifier> leaderNeeds, CancellationToken cancellationToken)
    {
        _logger.LogDebug("{Count} ignored events identified to push to leader.", leaderNeeds.Count);
        bool isSuccess = true;

        if (leaderNeeds.Count > 0)
        {
            isSuccess &= await PushIgnoresToLeaderAsync(leaderNeeds, cancellationToken);
        }

        if (!isSuccess)
            return false;

        _logger.LogDebug("{Count} ignored events identified to pull from leader.", localNeeds.Count);

        if (localNeeds.Count > 0)
        {
            // The pulled ignores are logged, but they do not affect the result.
            await PullLeaderIgnoresAsync(localNeeds, cancellationToken);
        }
        return true;
    }

    private async Task<SynchronizationStatus> PullLeaderEventsAsync(List<EventRequest> neededEvents, 
        CancellationToken cancellationToken, 
        Action<int, int, bool>? onPullProgress = null)
    {
        _logger.LogDebug("{Count} events identified to pull from leader.", neededEvents.Sum(x => x.Count));

        return await _taskFactory.CreatePullEventsFromLeader(_leaderDevice, neededEvents, onPullProgress)
            .ExecuteAsync(cancellationToken);
    }

    private async Task PullLeaderIgnoresAsync(List<EventIdentifier> localNeeds, CancellationToken cancellationToken)
    {
        var added = await _localEvents.IgnoreEventsAsync(localNeeds, _leaderDevice, cancellationToken);
        _logger.LogDebug("{Count} ignored events identified pulled from leader.", added.Count);
    }

    private async Task<bool> PushEventsToLeaderAsync(List<EventRequest> neededEvents, CancellationToken cancellationToken)
    {
        _logger.LogDebug("{Count} events identified to push to leader.", neededEvents.Sum(x => x.Count));
        // All requested local events are read into one list, with int.MaxValue as the limit
        // argument, before the push task is built.
        var eventsList = await _localEvents.GetEventsAsync(neededEvents, int.MaxValue, cancellationToken);

        return await _taskFactory.CreatePushEventsToLeader(_leaderDevice, eventsList).ExecuteAsync(cancellationToken);
    }

    private async Task<bool> PushIgnoresToLeaderAsync(List<EventIdentifier> leaderNeeds, CancellationToken cancellationToken)
    {
        // Only PeerCommunicationException is caught and turned into false. It is logged as a
        // warning when the leader is not available and as an error otherwise; any other exception
        // propagates.
        try
        {
            await _leaderEvents.IgnoreEventsAsync(_leaderDevice, leaderNeeds, cancellationToken);
        }
        catch (PeerCommunicationException e)
        {
            if (e.Result == PeerResult.NotAvailable)
            {
                _logger.LogWarning("Communication issue pushing ignored events to leader.");
            }
            else
            {
                _logger.LogError("Unexpected error pushing ignored events to leader.");
            }
            return false;
        }

        return true;
    }

    private async Task<SynchronizationStatus> ReconcileEventsAsync(
        EventSummary leaderSummary,
        EventSummary localSummary,
        CancellationToken cancellationToken,
        Action<int, int, bool>? onPullProgress = null)
    {
        // The local summary goes first and the leader's second. The Local lists hold what this
        // device needs and are pulled; the Remote lists hold what the leader needs and are pushed.
        EventComparer comparer = new EventComparer(localSummary, leaderSummary);
        comparer.Compare();

        var eventsResult = await ProcessEventNeedsAsync(comparer.LocalEventNeeds, 
            comparer.RemoteEventNeeds, 
            cancellationToken, 
            onPullProgress);
        if (eventsResult != SynchronizationStatus.Success)
            return eventsResult;

        // Ignores are reconciled only after the events stage succeeds, and a failure here maps to
        // GeneralError.
        if (await ProcessIgnoreNeedsAsync(comparer.LocalIgnoreNeeds, comparer.RemoteIgnoreNeeds, cancellationToken))
        {
            return SynchronizationStatus.Success;
        }

        return SynchronizationStatus.GeneralError;
    }

    private async Task<bool> SetSynchronizationStatusAsync(CancellationToken cancellationToken)
    {
        return await _leaderEvents.SetPeerStatusAsync(_leaderDevice, cancellationToken);
    }
}
