/*
 * Recalculates order timings in the background and writes each changed timing to the state
 * service. It does so only after Start has been called, while guest experience is enabled, and
 * while this node is the leader. StartCore checks those conditions and claims the started flag,
 * then starts the backgrounder and variance detector and subscribes to state requests and added
 * events; Stop undoes this once. Wakes come from state requests, debounced make-item variance, and
 * user commands that end an idle period longer than 30 minutes. Each wake records its reason under
 * _lockObject, and ProcessAsync reads and clears that reason.
 */
namespace Dorroza.State.Services.Monitoring;

using Dorroza.State.Commands;
using Dorroza.State.Timing;
using Dorroza.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

internal class OrderTimingMonitor :
	IOrderTimingMonitor
{
	/// <summary>
	/// Delay handed to the debouncer for make-item variance notifications before the wake action
	/// runs.
	/// </summary>
	internal const int MakeItemVarianceDebounceDelayMilliseconds = 1000;
	internal const int RecalculationIntervalMilliseconds = 60000;
	/// <summary>
	/// Compared using TotalMinutes with a strict greater-than, so a gap of exactly 30 minutes still
	/// counts as active.
	/// </summary>
	internal const int UsersIdleThresholdMinutes = 30;

	private readonly IBackgrounder _backgrounder;
	private readonly IOrderTimingChangeIdentifier _changeIdentifier;
	private readonly Lock _lockObject = new();
	private readonly IDebouncer _debouncer;
	private readonly Eventing.IEventService _eventService;
	private readonly Settings.Aggregators.IGuestExperienceAggregator _guestExperience;
	/// <summary>
	/// Seeded with the construction time, so the monitor counts as active for its first 30 minutes
	/// even if no user command arrives.
	/// </summary>
	private DateTimeOffset _lastUserAction;
	private readonly Communication.Peer.Leadership.ILeaderService _leaderService;
	private readonly ILogger _logger;
	private readonly IMakeItemTimingVarianceDetector _makeItemTimingVarianceDetector;
	/// <summary>
	/// Null means the run is logged as a timer run. Event handlers write this field under
	/// _lockObject, and ProcessAsync clears it each time it reads it.
	/// </summary>
	private Reason? _reason;
	private readonly IServiceProvider _serviceProvider;
	/// <summary>
	/// Set only by Start, so leadership or guest experience events that arrive earlier cannot start
	/// the monitor.
	/// </summary>
	private bool _startAllowed;
	/// <summary>
	/// Swapped with Interlocked.Exchange so that only one caller wins each start or stop transition
	/// when events race.
	/// </summary>
	private bool _started;
	private readonly IState _state;
	private IStateServiceInternal? _stateService;
	private readonly ITimeProvider _timeProvider;
	/// <summary>
	/// Only OrderPrioritized changes behaviour; once stored it stays until ProcessAsync consumes
	/// it.
	/// </summary>
	private RecalculateOrderTimingTrigger? _trigger;

	public OrderTimingMonitor(
		IOrderTimingChangeIdentifier changeIdentifier,
		IMakeItemTimingVarianceDetector makeItemTimingVarianceDetector,
		IState state,
		Settings.Aggregators.IGuestExperienceAggregator guestExperience,
		Eventing.IEventService eventService,
		Communication.Peer.Leadership.ILeaderService leaderService,
		ITimeProvider timeProvider,
		IBackgrounderFactory backgrounderFactory,
		IDebouncerFactory debouncerFactory,
		ILogger<OrderTimingMonitor> logger,
		IServiceProvider serviceProvider)
	{
		// ProcessAsync is the backgrounder's work method, and its return value is the requested
		// wait before the next run.
		this._backgrounder = backgrounderFactory.Create(this.ProcessAsync, logger);
		this._changeIdentifier = changeIdentifier;
		this._debouncer = debouncerFactory.Create();
		this._eventService = eventService;
		this._guestExperience = guestExperience;
		this._lastUserAction = timeProvider.GetLocalNow();
		this._logger = logger;
		this._makeItemTimingVarianceDetector = makeItemTimingVarianceDetector;
		this._leaderService = leaderService;
		this._serviceProvider = serviceProvider;
		this._state = state;
		this._timeProvider = timeProvider;

		// These three subscriptions are made once and never removed, so they can start or stop the
		// monitor at any time; the other two exist only while it is started.
		this._guestExperience.Changed += this.GuestExperience_Changed;
		this._leaderService.IsLeaderChanged += this.LeaderService_IsLeaderChanged;
		this._makeItemTimingVarianceDetector.VarianceDetected += this.MakeItemTimingVarianceDetector_VarianceDetected;
	}

	public void Start()
	{
		// The flag is set before StartCore so its first guard passes. If other conditions fail, a
		// later guest experience or leader event retries the start.
		this._startAllowed = true;

		this.StartCore();
	}

	public void Stop()
	{
		// Only the call that finds the flag set unsubscribes and stops, so repeated stops from
		// several events do nothing.
		if (Interlocked.Exchange(ref this._started, false))
		{
			this._state.RecalculateOrderTimingNeeded -= this.State_RecalculateOrderTimingNeeded;
			this._eventService.EventsAdded -= this.EventService_EventsAdded;

			this._makeItemTimingVarianceDetector.Stop();

			this._backgrounder.Stop();
		}
	}

	private void EventService_EventsAdded(Eventing.EventsAddedDetails details)
	{
		var anyUserCommands = false;

		foreach (var evt in details.Events)
		{
			if (IsUserCommand(evt.Command))
			{
				anyUserCommands = true;

				break;
			}
		}

		if (anyUserCommands)
		{
			DateTimeOffset now = this._timeProvider.GetLocalNow();

			var wake = false;

			using (this._lockObject.EnterScope())
			{
				// Example: last user action 10:00 and now 10:31 gives 31 > 30, so wake is true.
				// The timestamp is updated either way.
				wake = (now - this._lastUserAction).TotalMinutes > UsersIdleThresholdMinutes;

				this._lastUserAction = now;
			}

			if (wake)
			{
				using (this._lockObject.EnterScope())
				{
					// The reason is cleared so the resulting run is logged as timer.
					this._reason = default;
				}

				// Wakes only when leaving an idle period, because idle runs return
				// Backgrounders.NoInterval, while active runs request the 60-second interval.
				this._backgrounder.Wake();
			}
		}
	}

	private void GuestExperience_Changed(bool enabled)
	{
		if (enabled)
		{
			// StartCore still requires Start to have been called and leadership.
			this.StartCore();
		}
		else
		{
			this._logger.LogDebug("Stopping order timing monitor due to guest experience being disabled.");

			this.Stop();
		}
	}

	/// <summary>
	/// True for every command except the five listed types, including any command type not named
	/// here.
	/// </summary>
	private static bool IsUserCommand(ICommand command) =>
		command is not (DayPartSetCommand or
			GuestMessageSentCommand or
			OrderTimingSetCommand or
			StationCapacityOverrideCommand or
			StationUpdateCommand);

	private void LeaderService_IsLeaderChanged(Boolean? isLeader)
	{
		this._logger.LogDebug("Processing leader change in order timing monitor.");

		// A null leadership value is treated as not leader and stops the monitor.
		if (isLeader == true)
		{
			this.StartCore();
		}
		else
		{
			this._logger.LogDebug("Stopping order timing monitor due to no longer being leader.");

			this.Stop();
		}
	}

	private void MakeItemTimingVarianceDetector_VarianceDetected()
	{
		// The debouncer runs the action after the one-second delay; the action records the
		// variance reason and wakes the backgrounder.
		this._debouncer.Debounce(
			MakeItemVarianceDebounceDelayMilliseconds,
			() =>
			{
				using (this._lockObject.EnterScope())
				{
					// Overwrites any pending StateRequest reason; the last writer decides what is
					// logged.
					this._reason = Reason.MakeItemTimingVariance;
				}

				this._backgrounder.Wake();
			});
	}

	internal async Task<Int32> ProcessAsync(CancellationToken token)
	{
		OrderTimingChangeIdentifierOptions changeOptions;
		DateTimeOffset lastUserAction;
		Reason? reason;

		// Trigger, reason and last user action are snapshotted in one lock scope, so the slow work
		// below runs without blocking the event handlers.
		using (this._lockObject.EnterScope())
		{
			// An OrderPrioritized trigger forces every order to be re-evaluated and is consumed here; other
			// triggers leave _trigger set but still use None.
			if (this._trigger == RecalculateOrderTimingTrigger.OrderPrioritized)
			{
				changeOptions = OrderTimingChangeIdentifierOptions.CaptureAll;
				this._trigger = null;
			}
			else
			{
				changeOptions = OrderTimingChangeIdentifierOptions.None;
			}

			// Read and clear happen together, so a reason set while this run is working is
			// reported by the next run.
			reason = this._reason;
			lastUserAction = this._lastUserAction;

			this._reason = default;
		}

		this._logger.LogDebug($"Processing order timing changes due to {GetReasonText(reason)}.");

		// Uses the snapshot taken above rather than the live field.
		if ((this._timeProvider.GetLocalNow() - lastUserAction).TotalMinutes > UsersIdleThresholdMinutes)
		{
			this._logger.LogDebug("Skipping order timing change identification due to no user activity.");

			return Backgrounders.NoInterval;
		}

		OrderTimingWithId[] changes = this._changeIdentifier.IdentifyChanges(changeOptions);

		this._logger.LogDebug("Identified {Count} order timing change(s).", changes.Length);

		if (changes.Length > 0)
		{
			// Resolved from the service provider on the first run that finds changes, then cached.
			this._stateService ??= this._serviceProvider.GetRequiredService<IStateServiceInternal>();

			foreach (OrderTimingWithId change in changes)
			{
				var args = new OrderTimingSet
				{
					Order = change.Id,
					Timing = change
				};

				// Changes are written one at a time, in the order IdentifyChanges returned them.
				await this._stateService.SetOrderTimingAsync(args);
			}
		}

		// Asks to run again after 60 seconds while users are active.
		return RecalculationIntervalMilliseconds;
	}

	/// <summary>
	/// Null maps to "timer", which covers interval runs, runs after start and wakes after an idle
	/// period.
	/// </summary>
	private static String GetReasonText(Reason? reason) =>
		reason switch
		{
			Reason.MakeItemTimingVariance => "make item timing variance",
			Reason.StateRequest => "state request",
			_ => "timer",
		};

	private void StartCore()
	{
		if (!this._startAllowed)
		{
			this._logger.LogDebug("Not starting order timing monitor because start is not yet allowed.");
			return;
		}

		if (!this._guestExperience.IsEnabled)
		{
			this._logger.LogDebug("Not starting order timing monitor because guest experience is disabled.");
			return;
		}

		if (this._leaderService.IsLeader != true)
		{
			this._logger.LogDebug("Not starting order timing monitor due to not being the leader.");
			return;
		}

		// The started flag is claimed only after every other guard has passed, so a rejected start
		// leaves the monitor eligible to start later.
		if (Interlocked.Exchange(ref this._started, true))
		{
			this._logger.LogDebug("Not starting order timing monitor because it is already started.");
			return;
		}

		using (this._lockObject.EnterScope())
		{
			// Drops any reason left over from before a previous stop.
			this._reason = default;
		}

		this._backgrounder.Start();
		this._makeItemTimingVarianceDetector.Start();

		this._state.RecalculateOrderTimingNeeded += this.State_RecalculateOrderTimingNeeded;
		this._eventService.EventsAdded += this.EventService_EventsAdded;
	}

	private void State_RecalculateOrderTimingNeeded(RecalculateOrderTimingTrigger trigger)
	{
		using (this._lockObject.EnterScope())
		{
			// OrderPrioritized is sticky: if it is pending and a different trigger arrives, it
			// stays OrderPrioritized until ProcessAsync consumes it.
			this._trigger = this._trigger == RecalculateOrderTimingTrigger.OrderPrioritized ? this._trigger : trigger;
			this._reason = Reason.StateRequest;
		}

		this._backgrounder.Wake();
	}

	private enum Reason
	{
		MakeItemTimingVariance,
		StateRequest
	}
}
