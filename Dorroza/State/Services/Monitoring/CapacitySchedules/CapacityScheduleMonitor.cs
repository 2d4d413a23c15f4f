/*
 * Keeps each station's capacity overrides in line with the configured capacity schedules and works
 * out when to check again. ProcessAsync runs a check only when the stored due time has arrived. It
 * claims that time under the lock, runs ProcessCoreAsync, and then stores the earlier of the
 * computed next check and any due time a change handler set in the meantime. ProcessCoreAsync
 * calculates each station's current overrides from its schedules, reconciles them against station
 * state and sends any changes. It then takes the soonest of the pending override starts and ends
 * and the next schedule boundary. The change handlers set the due time to now, and a pass that
 * finds nothing upcoming suspends checks until capacity or schedules change.
 */
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.State.Commands;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services.Monitoring.CapacitySchedules;
using Station = Dorroza.Settings.Site.Station;

internal class CapacityScheduleMonitor(
    IState state,
    IStateServiceInternal stateService,
    ISettingsService settingsService,
    ICapacityOverrideCalculator calculator,
    ICapacityOverrideReconciler reconciler,
    ITimeProvider timeProvider,
    ILogger<StateMonitor> logger) : ICapacityScheduleMonitor
{
    private readonly ICapacityOverrideCalculator _calculator = calculator;
    /// <summary>
    /// The lock guards _nextDue and _noSchedules, which both the change handlers and ProcessAsync
    /// write.
    /// </summary>
    private readonly Lock _lockObject = new();
    private readonly ILogger _logger = logger;
    /// <summary>
    /// The first pass is due immediately.
    /// </summary>
    private DateTimeOffset? _nextDue = timeProvider.GetLocalNow();
    /// <summary>
    /// While true, ProcessAsync returns -1 without checking; only OnCapacityChanged and
    /// OnCapacityScheduleChanged clear it.
    /// </summary>
    private bool _noSchedules = false;
    private readonly ICapacityOverrideReconciler _reconciler = reconciler;
    private readonly ISettingsService _settingsService = settingsService;
    private readonly IState _state = state;
    private readonly IStateServiceInternal _stateService = stateService;
    private readonly ITimeProvider _timeProvider = timeProvider;

    internal DateTimeOffset? NextDue => _nextDue;

    /// <summary>
    /// The host argument is not used.
    /// </summary>
    public void Initialize(IStateMonitorHost host) { }

    public void OnCapacityChanged()
    {
        lock (_lockObject)
        {
            _noSchedules = false;
            _nextDue = _timeProvider.GetLocalNow();
        }
    }

    public void OnCapacityScheduleChanged()
    {
        lock (_lockObject)
        {
            _noSchedules = false;
            _nextDue = _timeProvider.GetLocalNow();
        }
    }

    public void OnIsLeaderChanged()
    {
        lock (_lockObject)
        {
            // Unlike the other handlers, this one leaves _noSchedules alone, so a monitor that
            // found nothing upcoming stays idle after a leader change.
            _nextDue = _timeProvider.GetLocalNow();
        }
    }

    public async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        DateTimeOffset nextDue;

        lock (_lockObject)
        {
            if (_noSchedules || !_nextDue.HasValue)
            {
                // A null _nextDue means another pass has already claimed the due time.
                return -1;
            }

            nextDue = _nextDue.Value;
            // Clearing marks the due time as taken, so a non-null value after the run means a
            // handler asked for a new check during it.
            _nextDue = null;
        }

        int wait = (int)Math.Ceiling((nextDue - _timeProvider.GetLocalNow()).TotalMilliseconds);

        if (wait > 0)
        {
            // The remaining positive wait falls through to the else branch below, which writes it
            // back as the due time.
            _logger.LogDebug("Capacity schedule check not due yet. Next due: {NextDue}", nextDue);
        }
        else
        {
            try
            {
                wait = await ProcessCoreAsync(cancellationToken);
            }
            catch
            {
                lock (_lockObject)
                {
                    // On failure the claimed due time is restored so the next pass retries, unless
                    // a handler has already set a newer one.
                    _nextDue ??= nextDue;
                }

                throw;
            }
        }

        if (wait == -1)
        {
            // Here -1 means neither the reconciled overrides nor the schedules had any future
            // time.
            _logger.LogWarning("No enabled capacity schedules defined.");
            // This is set under the lock, and only when no change handler set a new due time
            // during the run.
            lock (_lockObject)
            {
                if (_nextDue == null)
                {
                    _noSchedules = true;
                }
                else
                {
                    // A handler fired during the run, so the returned wait points to its due time,
                    // which is zero or negative because handlers set the current time.
                    wait = (int)Math.Ceiling((_nextDue.Value - _timeProvider.GetLocalNow()).TotalMilliseconds);
                }
            }
        }
        else
        {
            DateTimeOffset waitingUntil = _timeProvider.GetLocalNow();
            nextDue = waitingUntil.AddMilliseconds(wait);

            lock (_lockObject)
            {
                // If the run computed 60000 ms but a handler set a due time partway through the
                // run, that earlier time is kept and the returned wait becomes zero or negative.
                if (_nextDue == null || nextDue < _nextDue)
                {
                    _nextDue = nextDue;
                }
                else
                {
                    wait = (int)Math.Ceiling((_nextDue.Value - _timeProvider.GetLocalNow()).TotalMilliseconds);
                }
            }
        }

        return wait;
    }

    private async Task<int> ProcessCoreAsync(CancellationToken cancellationToken)
    {
        int wait = -1;
        // Schedules are grouped once by station number so that each station looks up only its own.
        Dictionary<int, IEnumerable<CapacitySchedule>> schedulesByStation = _settingsService
            .GetCapacitySchedules()
            .GroupBy((i) => i.Station)
            .ToDictionary((i) => i.Key, (i) => i.AsEnumerable());

        foreach (Settings.Site.Station item in _settingsService.GetStations())
        {
            if (cancellationToken.IsCancellationRequested)
            {
                // Cancellation stops between stations; overrides already sent stay in place, and
                // the remaining stations wait for the next pass.
                break;
            }

            IStation? stateObj = _state.GetStation(item.Number);

            if (stateObj == null)
            {
                _logger.LogWarning(
                    "Capacity schedule monitor skipping Station {Number} due to no state.",
                    item.Number);

                continue;
            }

            List<CalculatedCapacityOverride> calculated;

            if (schedulesByStation.TryGetValue(item.Number, out IEnumerable<CapacitySchedule>? schedules))
            {
                calculated = _calculator.CalculateCurrent(schedules);
            }
            else
            {
                // Stations with no schedules still go through the reconciler, with an empty
                // calculated list.
                calculated = [];
            }

            List<Commands.StationCapacityOverrideCommand.Override> reconciled = _reconciler.Reconcile(stateObj, calculated);

            // Only stations whose reconciliation produced changes send a command and contribute a
            // wait.
            if (reconciled.Count != 0)
            {
                int overrideWait = await SetOverridesAsync(stateObj, reconciled);

                if (wait == -1 || overrideWait < wait)
                {
                    wait = overrideWait;
                }
            }
        }

        // The next boundary is taken across all schedules and combined with the smallest override
        // wait.
        DateTimeOffset? nextOverrideTime = _calculator.CalculateNext(_settingsService.GetCapacitySchedules());

        if (nextOverrideTime.HasValue)
        {
            int nextOverrideWait = (int)Math.Ceiling((nextOverrideTime.Value - _timeProvider.GetLocalNow()).TotalMilliseconds);

            if (wait == -1 || nextOverrideWait < wait)
            {
                wait = nextOverrideWait;
            }
        }

        return wait;
    }

    private async Task<int> SetOverridesAsync(IStation station, List<Commands.StationCapacityOverrideCommand.Override> overrides)
    {
        var stateCommand = new StationCapacityOverride()
        {
            Station = station.Number,
            Overrides = overrides,
        };

        await _stateService.OverrideStationCapacityAsync(stateCommand);

        // The wait is derived only from the overrides just sent.
        DateTimeOffset? nextActionTime = CalculateNextActionTime(overrides);

        if (nextActionTime == null)
        {
            return -1;
        }

        return (int)Math.Ceiling((nextActionTime.Value - _timeProvider.GetLocalNow()).TotalMilliseconds);
    }

    private DateTimeOffset? CalculateNextActionTime(List<Commands.StationCapacityOverrideCommand.Override> overrides)
    {
        DateTimeOffset? nextAction = null;
        DateTimeOffset now = _timeProvider.GetLocalNow();

        foreach (Commands.StationCapacityOverrideCommand.Override item in overrides)
        {
            // Only starts and ends still ahead of now count: an override that started 5 minutes
            // ago and ends in 30 minutes gives its end, about 1800000 ms away.
            if (item.Start.HasValue && item.Start.Value > now && (!nextAction.HasValue || item.Start.Value < nextAction.Value))
            {
                nextAction = item.Start.Value;
            }

            if (item.End.HasValue && item.End.Value > now && (!nextAction.HasValue || item.End.Value < nextAction.Value))
            {
                nextAction = item.End.Value;
            }
        }

        return nextAction;
    }
}
