/*
 * Runs refresh for a fixed set of targets on a background loop. Leader, server-connection and
 * upgrade events, plus per-target wakes through RefreshHost, record state and trigger flags under
 * one lock and then wake the loop. Each cycle, GetTargets takes a snapshot of all pending
 * triggers, clears them, and builds a RefreshContext for each target that has any. ProcessAsync
 * then runs those targets in turn and re-queues the triggers of any target that returns false,
 * adding Retry. It returns a wait value: 0 if new triggers arrived, the reattempt interval if only
 * retries remain, otherwise -1.
 */
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Server;
using Dorroza.Data;
using Dorroza.Logging;
using Dorroza.Threading;
using Dorroza.Upgrade;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Device.Services.Refresh
{
    internal class RefreshMonitor : IRefreshMonitorInternal, IRefreshMonitor
    {
        /// <summary>
        /// The wait returned when only retries are pending, 30 seconds between reattempts.
        /// </summary>
        internal const int ReattemptFrequencyMilliseconds = 30000;

        private readonly IBackgrounder _backgrounder;
        private readonly int _hostDevice;
        /// <summary>
        /// Null when no leader is known; it is read at Start and recomputed on each leader change.
        /// </summary>
        private bool? _isLeader;
        private bool _isServerConnected;
        private int? _leaderDevice;
        private readonly ILeaderService _leaderService;
        private readonly ILogger<RefreshMonitor> _logger;
        private readonly Lock _lockObject = new Lock();
        private readonly IServerConnectionStatus _serverConnectionStatus;
        /// <summary>
        /// Holds the pending triggers of each target, guarded by _lockObject. The keys are fixed at
        /// construction; values are OR'd by wakes and retries and reset to None when a cycle
        /// captures them.
        /// </summary>
        private readonly Dictionary<IRefreshTarget, RefreshTriggers> _targets;
        private bool _upgradeRequired;
        private readonly IUpgradeService _upgradeService;
        /// <summary>
        /// Holds triggers shared by every target. It starts as Initial, so the first cycle carries
        /// that flag, and it is cleared on each capture.
        /// </summary>
        private RefreshTriggers _wakeTriggers = RefreshTriggers.Initial;

        public RefreshMonitor(IEnumerable<IRefreshTarget> targets,
                              ILeaderService leaderService,
                              IServerConnectionStatus serverConnectionStatus,
                              IUpgradeService upgradeService,
                              Dorroza.Application.IDeviceHostConfigProperties hostDevice,
                              IBackgrounderFactory backgrounderFactory,
                              ILogger<RefreshMonitor> logger)
        {
            _backgrounder = backgrounderFactory.Create(ProcessAsync, InitializeAsync, TerminateAsync, logger);
            _hostDevice = hostDevice.Number;
            _leaderService = leaderService;
            _logger = logger;
            _serverConnectionStatus = serverConnectionStatus;
            // Every target starts with no triggers of its own; ToDictionary throws if two targets
            // are equal.
            _targets = targets.ToDictionary(i => i, i => RefreshTriggers.None);
            _upgradeService = upgradeService;
        }

        public void Start()
        {
            _logger.LogDebug("Starting refresh monitor.");
            // Subscriptions and the initial state reads come before the loop is started, so its
            // first cycle sees the current state.
            _leaderService.LeaderChanged += LeaderService_LeaderChanged;
            _serverConnectionStatus.StatusChanged+= ServerConnectionStatus_StatusChanged;
            _upgradeService.UpgradeRequired += UpgradeService_UpgradeRequired;
            _isLeader = _leaderService.IsLeader;
            _isServerConnected = _serverConnectionStatus.IsConnected;
            _leaderDevice = _leaderService.LeaderDevice;
            _upgradeRequired = _upgradeService.IsUpgradeRequired;
            _backgrounder.Start();
        }

        public void Stop()
        {
            _logger.LogDebug("Stopping refresh monitor.");
            _leaderService.LeaderChanged -= LeaderService_LeaderChanged;
            _serverConnectionStatus.StatusChanged -= ServerConnectionStatus_StatusChanged;
            _upgradeService.UpgradeRequired -= UpgradeService_UpgradeRequired;
            _backgrounder.Stop();
        }

        void IRefreshMonitorInternal.Wake(IRefreshTarget target)
        {
            lock (_lockObject)
            {
                // The indexer throws for a target not given to the constructor; hosts are created
                // only for those targets in InitializeAsync.
                _targets[target] |= RefreshTriggers.Target;
            }

            // The loop is woken outside the lock.
            _backgrounder.Wake();
        }

        internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
        {
            // Capture the targets.
            var targets = GetTargets();
            if (targets.Count == 0)
            {
                // Returns the same value GetWaitTime gives when nothing is pending.
                return -1;
            }

            // Only the first target's triggers are logged: the shared wake triggers plus that
            // target's own flags.
            _logger.LogDebug("Refresh Monitor - Processing refresh for triggers {Triggers}.", targets.First().Context.Triggers);

            // Process each target.
            foreach (var target in targets)
            {
                try
                {
                    // Targets run one after another, each with the context captured for it.
                    if (!await target.Target.ProcessAsync(target.Context, cancellationToken))
                    {
                        // Target processing was terminated early, trigger reattempt.
                        lock (_lockObject)
                        {
                            // The triggers are OR'd rather than assigned, which keeps a Target
                            // wake that arrived during processing. For example, if a target
                            // captured LeaderChanged and returned false, it now holds
                            // LeaderChanged|Retry, and GetWaitTime returns 30000.
                            _targets[target.Target] |= target.Context.Triggers | RefreshTriggers.Retry;
                        }
                    }
                }
                catch (OperationCanceledException) { }
                catch (Exception e)
                {
                    // An exception, or a cancellation caught above, does not re-queue the target's
                    // triggers; the loop moves on to the next target.
                    _logger.LogAndReportError(e, "Unexpected exception during refresh processing for target.");
                }
            }

            // Determine next refresh time.
            return GetWaitTime();
        }

        // Gets the targets needing refresh
        private List<TargetContext> GetTargets()
        {
            List<TargetContext> targets = new List<TargetContext>();

            // Get the targets needing refresh.
            lock (_lockObject)
            {
                foreach (var target in _targets)
                {
                    // Each target sees the shared triggers combined with its own. Wake triggers
                    // alone make every target eligible in that cycle.
                    var triggers = _wakeTriggers | target.Value;
                    if (triggers != RefreshTriggers.None)
                    {
                        // The context copies the state as it is at capture time, so later changes
                        // only reach targets in the next cycle.
                        RefreshContext context = new RefreshContext(triggers, _isServerConnected, _isLeader, _leaderDevice, _upgradeRequired);
                        targets.Add(new TargetContext(target.Key, context));
                    }

                    // Clear the triggers.
                    _targets[target.Key] = RefreshTriggers.None;
                }

                // Clear the wake triggers.
                _wakeTriggers = RefreshTriggers.None;
            }

            return targets;
        }

        // Gets the time to wait before next refresh cycle.
        private int GetWaitTime()
        {
            lock (_lockObject)
            {
                int reattemptCount = 0;
                int wakeCount = 0;

                // A target holding both Retry and Target counts only toward reattemptCount.
                foreach (var trigger in _targets.Values)
                {
                    if (trigger.HasFlag(RefreshTriggers.Retry))
                    {
                        reattemptCount++;
                    }
                    else if (trigger.HasFlag(RefreshTriggers.Target))
                    {
                        wakeCount++;
                    }
                }

                // New triggers recorded during processing ask for an immediate next cycle.
                if (_wakeTriggers != RefreshTriggers.None || wakeCount > 0)
                {
                    return 0;
                }

                if (reattemptCount > 0)
                {
                    return ReattemptFrequencyMilliseconds;
                }

                // Returned when nothing is pending at all.
                return -1;
            }
        }

        // Initializes the targets.
        private Task InitializeAsync(CancellationToken cancellation)
        {
            foreach (var target in _targets.Keys)
            {
                // Each target gets its own host pointing back at this monitor, which is how it
                // later calls Wake.
                target.Initialize(new RefreshHost(target, this));
            }

            return Task.CompletedTask;
        }

        // Handles a change in the leader.
        private void LeaderService_LeaderChanged(int? leaderDevice)
        {
            _logger.LogDebug("Processing leader change in refresh monitor.");

            lock (_lockObject)
            {
                _wakeTriggers |= RefreshTriggers.LeaderChanged;
                _leaderDevice = leaderDevice;

                // With host device 3, a leader of 3 gives true, a leader of 5 gives false, and
                // null gives null. LeaderChanged is set on every event, but IsLeaderChanged only
                // when this tri-state value changes.
                bool? isLeader = leaderDevice.HasValue ? leaderDevice == _hostDevice : null;
                if (_isLeader != isLeader)
                {
                    _isLeader = isLeader;
                    _wakeTriggers |= RefreshTriggers.IsLeaderChanged;
                }
            }

            _backgrounder.Wake();
        }

        // Handles a change in the connection status.
        private void ServerConnectionStatus_StatusChanged(object? sender, bool connected)
        {
            lock (_lockObject)
            {
                _wakeTriggers |= RefreshTriggers.ServerConnectionStatus;
                // The value is stored under the lock so GetTargets reads it together with the
                // trigger that announced it.
                _isServerConnected = connected;
            }

            _backgrounder.Wake();
        }

        // Terminate the monitor.
        private Task TerminateAsync()
        {
            foreach (var target in _targets.Keys)
            {
                target.Terminate();
            }

            return Task.CompletedTask;
        }

        // Upgrade required.
        private void UpgradeService_UpgradeRequired()
        {
            // This sets only the flag, with no trigger and no wake; targets see it in the next
            // context built.
            _upgradeRequired = true;
        }

        /// <summary>
        /// Pairs a target with the context captured for it in one cycle.
        /// </summary>
        private class TargetContext
        {
            public TargetContext(IRefreshTarget target, RefreshContext context)
            {
                Context = context;
                Target = target;
            }

            internal RefreshContext Context { get; }

            internal IRefreshTarget Target { get; }
        }
    }
}
