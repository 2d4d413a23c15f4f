/*
 * Decides when the site's current day part must be re-evaluated and, when the state no longer
 * matches it, tells the state service to switch. ProcessAsync is polled and returns how many
 * milliseconds to wait before the next call, or -1 when nothing is scheduled. The only shared
 * value is _nextDue, read and written under _lockObject. OnDayPartChanged and OnIsLeaderChanged
 * reset it to now to force an immediate check. A pass ends with a compare-and-set through
 * SetNextDue, so a reset that arrives while SetDayPartAsync is awaited is kept. Initialize does
 * nothing.
 */
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.State.Services.Synchronization;
using Dorroza.State.Services.Synchronization.Notifications;
using Dorroza.State.Site;

namespace Dorroza.State.Services.Monitoring;
using DayPart = Dorroza.Settings.Site.DayPart;

internal class DayPartMonitor : IDayPartMonitor
{
	private readonly IDayPartCalculator _calculator;
	private readonly Lock _lockObject;
	private readonly ILogger _logger;
	/// <summary>
	/// Time of the next due check; null means no further day part is expected until a notification
	/// resets it. Starts at construction time, so the first ProcessAsync call checks at once.
	/// </summary>
	private DateTimeOffset? _nextDue;
	private readonly ISettingsService _settingsService;
	private readonly IState _state;
	private readonly IStateServiceInternal _stateService;
	private readonly ITimeProvider _timeProvider;

	public DayPartMonitor(IStateServiceInternal stateService,
	                      IState                state,
	                      ISettingsService      settingsService,
	                      IDayPartCalculator    calculator,
	                      ITimeProvider         timeProvider,
	                      ILogger<StateMonitor> logger)
	{
		_calculator      = calculator;
		_lockObject      = new Lock();
		_logger          = logger;
		_nextDue         = timeProvider.GetLocalNow();
		_settingsService = settingsService;
		_state           = state;
		_stateService    = stateService;
		_timeProvider    = timeProvider;
	}

	internal DateTimeOffset? NextDue => _nextDue;

	public void Initialize(IStateMonitorHost host)
	{ }

	public void OnDayPartChanged()
	{
		using (_lockObject.EnterScope())
		{
			_nextDue = _timeProvider.GetLocalNow();
		}
	}

	public void OnIsLeaderChanged()
	{
		using (_lockObject.EnterScope())
		{
			_nextDue = _timeProvider.GetLocalNow();
		}
	}

	public async Task<int> ProcessAsync(CancellationToken cancellationToken)
	{
		DateTimeOffset nextDue;

		using (_lockObject.EnterScope())
		{
			// _nextDue is null after a day part with no successor; only these notifications set it
			// again, so until then there is nothing to check.
			if (_nextDue is null)
			{
				return -1;
			}

			nextDue = _nextDue.Value;
		}

		DateTimeOffset now    = _timeProvider.GetLocalNow();
		// Rounds up so that a check that is not yet due never reports zero. For example, 0.3 ms
		// remaining gives 1.
		int            waitMs = (int) Math.Ceiling((nextDue - now).TotalMilliseconds);

		if (waitMs > 0)
		{
			_logger.LogDebug("Day part check not due yet. Next due: {NextDue}", nextDue);
			return waitMs;
		}

		// If there are no day parts, a retry one minute ahead is recorded, but -1 is returned
		// rather than a wait time.
		DayPart[] dayParts = _settingsService.GetDayParts().ToArray();

		if (!dayParts.Any())
		{
			_logger.LogWarning("No enabled day parts defined");
			SetNextDue(nextDue, now.AddMinutes(1));
			return -1;
		}
		
		// The state's current day part number is passed to the calculator along with the current
		// time.
		DayPart currentPart = _calculator.CalculateCurrent(now, _state.DayPart);

		// The second test runs only when the part number is unchanged, so DayPartId is read only
		// then. It catches a new occurrence of the same part: the first item of
		// CalculateDuration's result is compared with the start time recorded for the part in the
		// state. If that item is later than the recorded start, the part is set again.
		if (
			(_state.DayPart != currentPart.Number) 
			|| (_calculator.CalculateDuration(currentPart, now).Item1 > _state.GetDayPart(_state.DayPartId!.Value).Started))
		{
			DayPartSet setCommand = new()
			                        {
				                        DayPart = currentPart.Number
			                        };

			await _stateService.SetDayPartAsync(setCommand);
		}

		// The comparison value is the nextDue read at the start of the pass, not the current
		// field.
		return CalculateWaitTime(currentPart, now, nextDue);
	}

	/// <summary>
	/// Finds the next start of nextPart on or after the moment given as timeProvider, keeping that
	/// moment's UTC offset. It steps day by day from today's weekday flag until a flag in
	/// nextPart.Days is found. If the match is today but the start time has already passed, the
	/// date moves forward. For example, it is Monday at 14:00 and the part starts at 09:00. With
	/// Days set to Monday only, the counter becomes 7, giving next Monday at 09:00. With Monday and
	/// Tuesday set, it becomes 1, giving Tuesday at 09:00.
	/// </summary>
	private static DateTimeOffset CalculateNextPartStartTime(DateTimeOffset timeProvider,
	                                                         DayPart        nextPart)
	{
		Days startDay       = timeProvider.DayOfWeek.ToDays();
		int  dayCounter = 0;

		for (Days day = startDay; !((nextPart.Days & day) == day); day = day.GetNextDay())
		{
			dayCounter++;
		}

		// A start exactly equal to the current time of day also counts as passed.
		if ((dayCounter == 0) && (nextPart.Start <= TimeOnly.FromTimeSpan(timeProvider.TimeOfDay)))
		{
			if (nextPart.Days == startDay)
			{
				dayCounter += 7;
			}
			else
			{
				dayCounter++;
			}
		}

		DateOnly nextPartDate = DateOnly.FromDateTime(timeProvider.AddDays(dayCounter).Date);

		return new DateTimeOffset(nextPartDate,
		                          nextPart.Start,
		                          timeProvider.Offset)
			;
	}
	/// <summary>
	/// Schedules the next check for the start of the part that follows currentPart. The successor
	/// is looked up for the weekday of the current time.
	/// </summary>
	private int CalculateWaitTime(DayPart          currentPart,
	                              DateTimeOffset   timeProvider,
								  DateTimeOffset   nextDue)
	{
		DayPart nextPart = _calculator.CalculateNext(currentPart, timeProvider.DayOfWeek.ToDays());

		// If the calculator hands back the same instance, the part has no successor. The schedule
		// is cleared to null, and only OnDayPartChanged or OnIsLeaderChanged can set it again.
		if (ReferenceEquals(nextPart, currentPart))
		{
			SetNextDue(nextDue, null);
			return -1;
		}

		DateTimeOffset nextPartStart = CalculateNextPartStartTime(timeProvider, nextPart);
		int waitMilliseconds = (int) Math.Ceiling((nextPartStart - timeProvider).TotalMilliseconds);
		SetNextDue(nextDue, nextPartStart);

		_logger.LogDebug("Next day part evaluation at {NextDue}.", nextPartStart);

		return waitMilliseconds;
	}

	/// <summary>
	/// Writes newValue only if _nextDue still holds the value this pass started with. A reset to
	/// now made by a notification during the pass therefore wins over the computed schedule.
	/// </summary>
	private void SetNextDue(DateTimeOffset  expected,
	                        DateTimeOffset? newValue)
	{
		using (_lockObject.EnterScope())
		{
			if (_nextDue == expected)
			{
				_nextDue = newValue;
			}
		}
	}
}
