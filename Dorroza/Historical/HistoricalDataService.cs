/*
 * Pushes historical data to the server through a set of synchronizers, but only while this node is
 * leader and the server connection is up. Order-change events mark one synchronizer as due now and
 * wake the backgrounder. Leader and connection events re-evaluate whether the service is active.
 * ProcessAsync, the backgrounder's work delegate, runs each due synchronizer, schedules its next
 * due time and returns the delay in milliseconds until the earliest one. A pass with any failure
 * turns offset advancement off in the state maintenance service, and a later pass without failures
 * turns it back on.
 */
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Connection;
using Dorroza.Logging;
using Dorroza.Settings.Aggregators;
using Dorroza.State.Changes;
using Dorroza.State.Services;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Historical;

internal class HistoricalDataService : IHistoricalDataService
{
    /// <summary>
    /// Default gap in milliseconds (60 s) before a synchronizer runs again when it did not set its
    /// own due time. It is also the delay returned when no synchronizer produced a due time in a
    /// pass.
    /// </summary>
    private const int Interval = 60000;

    /// <summary>
    /// Guards _active, which event handlers write and ProcessAsync reads on the backgrounder.
    /// </summary>
    private readonly Lock _lockObject = new();

    /// <summary>
    /// True only while leader and connected. While false, ProcessAsync returns -1 without touching
    /// any synchronizer.
    /// </summary>
    private bool _active;
    private readonly IBackgrounder _backgrounder;
    private readonly IGuestExperienceAggregator _guestExperience;
    /// <summary>
    /// Records whether the five extra production events are subscribed, so CheckInstantPush adds or
    /// removes the handler only once per change.
    /// </summary>
    private bool _instantPush;
    private readonly ILeaderService _leaderService;
    private readonly ILogger _logger;
    /// <summary>
    /// Last value passed to EnableOffsetAdvancement. It starts false, so the first pass without
    /// failures enables advancement and logs it.
    /// </summary>
    private bool _offsetEnabled;
    private readonly IOrderChangeNotifier _orderChangeNotifier;
    private readonly IServerConnectionStatus _serverConnectionStatus;
    private readonly IStateMaintenanceService _stateMaintenanceService;
    private readonly IEnumerable<Synchronizers.ISynchronizer> _synchronizers;

    internal bool InstantPush => _instantPush;

    public HistoricalDataService(IEnumerable<Synchronizers.ISynchronizer> synchronizers, IOrderChangeNotifier orderChangeNotifier, ILeaderService leaderService, IServerConnectionStatus serverConnectionStatus, IGuestExperienceAggregator guestExperience, IStateMaintenanceService stateMaintenanceService, IBackgrounderFactory backgrounderFactory, ILogger<HistoricalDataService> logger)
    {
        _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
        _guestExperience = guestExperience;
        _leaderService = leaderService;
        _logger = logger;
        _orderChangeNotifier = orderChangeNotifier;
        _serverConnectionStatus = serverConnectionStatus;
        _stateMaintenanceService = stateMaintenanceService;
        _synchronizers = synchronizers;
    }

    public void Start()
    {
        // Finished, Received and Updated are always subscribed. The other production events are
        // subscribed only when instant push is on. EvaluateActive then seeds due times before the
        // backgrounder starts.
        _guestExperience.Changed += GuestExperience_Changed;
        _leaderService.IsLeaderChanged += LeaderService_IsLeaderChanged;
        _orderChangeNotifier.Finished += OrderChangeNotifier_ProductionChanged;
        _orderChangeNotifier.Received += OrderChangeNotifier_Received;
        _orderChangeNotifier.Updated += OrderChangeNotifier_DetailsChanged;
        _serverConnectionStatus.StatusChanged += ServerConnectionStatus_StatusChanged;
        // _instantPush starts false, so true here subscribes the extra events and false leaves
        // them off.
        CheckInstantPush(_guestExperience.IsEnabled);
        EvaluateActive();
        _backgrounder.Start();
    }

    public void Stop()
    {
        _backgrounder.Stop();
    }

    /// <summary>
    /// Acts only when the value flips. Repeated calls with the same value never add a second
    /// handler, which would make each event force the push twice.
    /// </summary>
    private void CheckInstantPush(bool instantPush)
    {
        if (_instantPush != instantPush)
        {
            _instantPush = instantPush;
            if (instantPush)
            {
                _orderChangeNotifier.Canceled += OrderChangeNotifier_ProductionChanged;
                _orderChangeNotifier.ExpectedFinishTimeChanged += OrderChangeNotifier_ProductionChanged;
                _orderChangeNotifier.Fulfilled += OrderChangeNotifier_ProductionChanged;
                _orderChangeNotifier.Released += OrderChangeNotifier_ProductionChanged;
                _orderChangeNotifier.Started += OrderChangeNotifier_ProductionChanged;
            }
            else
            {
                _orderChangeNotifier.Canceled -= OrderChangeNotifier_ProductionChanged;
                _orderChangeNotifier.ExpectedFinishTimeChanged -= OrderChangeNotifier_ProductionChanged;
                _orderChangeNotifier.Fulfilled -= OrderChangeNotifier_ProductionChanged;
                _orderChangeNotifier.Released -= OrderChangeNotifier_ProductionChanged;
                _orderChangeNotifier.Started -= OrderChangeNotifier_ProductionChanged;
            }
        }
    }

    /// <summary>
    /// Calls EnableOffsetAdvancement and logs only on a transition, so a run of failed passes
    /// produces one disabling message.
    /// </summary>
    private void CheckOffsetEnabled(bool enable)
    {
        if (_offsetEnabled != enable)
        {
            if (enable)
            {
                _logger.LogInformation("Enabling offset advancement.");
            }
            else
            {
                _logger.LogInformation("Disabling offset advancement due to failed historical data push.");
            }
            _stateMaintenanceService.EnableOffsetAdvancement(enable);
            _offsetEnabled = enable;
        }
    }

    private bool EvaluateActive()
    {
        // IsLeader is nullable, and null counts as not leader.
        var isActive = _leaderService.IsLeader == true && _serverConnectionStatus.IsConnected;
        bool changed;
        // Only the compare and write are locked. Synchronizer due times are changed after the lock
        // is released.
        using (var scope = _lockObject.EnterScope())
        {
            changed = _active != isActive;
            if (changed)
            {
                _active = isActive;
            }
        }
        if (changed)
        {
            // On becoming active every synchronizer is due at once, so the first pass pushes all
            // of them. On becoming inactive each one is Reset.
            if (isActive)
            {
                var now = DateTimeOffset.Now;
                foreach (var synchronizer in _synchronizers)
                {
                    synchronizer.NextDue = now;
                }
            }
            else
            {
                foreach (var synchronizer in _synchronizers)
                {
                    synchronizer.Reset();
                }
            }
        }
        // Returns the current state even when it did not change, so handlers wake the backgrounder
        // on every event received while active.
        return isActive;
    }

    private void ForcePush(Synchronizers.SynchronizerType type)
    {
        // First throws InvalidOperationException if no synchronizer of this type is registered. If
        // several are registered, only the first is marked due.
        _synchronizers.First(i => i.SynchronizerType == type).NextDue = DateTimeOffset.Now;
        _backgrounder.Wake();
    }

    private void GuestExperience_Changed(bool enabled)
    {
        CheckInstantPush(enabled);
    }

    /// <summary>
    /// The isLeader argument is not used; EvaluateActive reads IsLeader from the leader service
    /// itself.
    /// </summary>
    private void LeaderService_IsLeaderChanged(bool? isLeader)
    {
        _logger.LogDebug("Processing leader change in historical services.");
        if (EvaluateActive())
        {
            _backgrounder.Wake();
        }
    }

    private void OrderChangeNotifier_DetailsChanged(State.Changes.OrderChange change)
    {
        ForcePush(Synchronizers.SynchronizerType.OrderUpdate);
    }

    private void OrderChangeNotifier_ProductionChanged(State.Changes.OrderChange change)
    {
        ForcePush(Synchronizers.SynchronizerType.OrderProduction);
    }

    private void OrderChangeNotifier_Received(State.Changes.OrderChange change)
    {
        ForcePush(Synchronizers.SynchronizerType.Order);
    }

    internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        // The lock covers only this check. If activity changes after it, the current pass still
        // runs to the end.
        using (var scope = _lockObject.EnterScope())
        {
            if (!_active)
            {
                return -1;
            }
        }
        var failed = 0;
        var now = DateTimeOffset.Now;
        // Every synchronizer that succeeds in this pass and does not reschedule itself gets the
        // same due time, now plus 60 s.
        var newDue = now.AddMilliseconds(Interval);
        DateTimeOffset? nextDue = null;
        foreach (var synchronizer in _synchronizers)
        {
            // A synchronizer not yet due only takes part in the minimum. With due times at now+10
            // s and now+40 s, nextDue ends at now+10 s.
            if (synchronizer.NextDue > now)
            {
                if (nextDue is not null && !(synchronizer.NextDue < nextDue))
                {
                    continue;
                }
                nextDue = synchronizer.NextDue;
                continue;
            }
            // If NextDue changed during SynchronizeAsync, whether set by the synchronizer or by a
            // ForcePush from an event, that value is kept instead of newDue.
            var priorDue = synchronizer.NextDue;
            try
            {
                // A synchronizer that throws never updates nextDue and keeps its past due time, so
                // it is due again on the next pass.
                await synchronizer.SynchronizeAsync(cancellationToken);
                if (synchronizer.NextDue == priorDue)
                {
                    synchronizer.NextDue = newDue;
                }
                if (nextDue is null || synchronizer.NextDue < nextDue)
                {
                    nextDue = synchronizer.NextDue;
                }
            }
            catch (ServerCommunicationException scex)
            {
                failed++;
                // NotAvailable is logged only as a warning. Every other server result is logged
                // and reported as an error.
                if (scex.Result == ServerResult.NotAvailable)
                {
                    _logger.LogWarning("Historical data push failed due to server communication issue: {Message}", scex.Message);
                }
                else
                {
                    _logger.LogAndReportError(scex, "Unexpected error when attempting historical data push.");
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown rather than counted as a failure, so it ends the pass
                // without changing the offset setting.
                throw;
            }
            catch (Exception ex)
            {
                failed++;
                _logger.LogAndReportError(ex, "Unexpected error when attempting historical data push.");
            }
        }
        // Any failure in this pass disables offset advancement. A pass with no failures, including
        // one where nothing was due, enables it again.
        CheckOffsetEnabled(failed == 0);
        // If the earliest due time is 12.5 s away, this returns 12500. If it already passed during
        // the pass, the negative value is clamped to 0. The int cast truncates fractions of a
        // millisecond.
        return nextDue is null ? Interval : Math.Max((int)(nextDue.Value - DateTimeOffset.Now).TotalMilliseconds, 0);
    }

    private void ServerConnectionStatus_StatusChanged(object sender, bool connected)
    {
        if (EvaluateActive())
        {
            _backgrounder.Wake();
        }
    }
}
