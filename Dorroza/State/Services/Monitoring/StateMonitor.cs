/*
 * Drives day part, offset and capacity schedule monitoring through the processor. It forwards
 * leadership, offset, active day part and settings events to the processor, and runs the
 * processor's ProcessAsync on a backgrounder that runs only while this node is leader. Start gives
 * the processor this host, subscribes, applies the current leadership and offset, then starts
 * automation and queue monitoring. Stop unsubscribes, gives up leadership if held, then stops
 * those two in reverse order. Settings events are subscribed only while leader.
 */
namespace Dorroza.State.Services.Monitoring;

using Automation;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using Offset;
using Queue;
using Settings;

internal class StateMonitor :
	IStateMonitor,
	IStateMonitorHost
{
	private readonly IAutomationService _automationService;
	private readonly IBackgrounder _backgrounder;
	/// <summary>
	/// Last applied leadership value. It starts null, so a null value at Start produces no
	/// transition.
	/// </summary>
	private Boolean? _isLeader;
	private readonly Communication.Peer.Leadership.ILeaderService _leaderService;
	private readonly ILogger _logger;
	/// <summary>
	/// Last offset forwarded to the processor.
	/// </summary>
	private DateTimeOffset? _offset;
	private readonly IOffsetServiceInternal _offsetService;
	private readonly IStateMonitorProcessor _processor;
	private readonly IQueueMonitorOrchestrator _queueMonitoring;
	private readonly ISettingsService _settingsService;
	private readonly IState _state;

	public Boolean IsRunning => this._backgrounder.IsRunning;

	public StateMonitor(
		IStateMonitorProcessor processor,
		IQueueMonitorOrchestrator queueMonitoring,
		IAutomationService automationService,
		IOffsetServiceInternal offsetService,
		IState state,
		Communication.Peer.Leadership.ILeaderService leaderService,
		ISettingsService settingsService,
		IBackgrounderFactory backgrounderFactory,
		ILogger<StateMonitor> logger)
	{
		this._automationService = automationService;
		this._backgrounder = backgrounderFactory.Create(this.ProcessAsync, logger);
		this._leaderService = leaderService;
		this._logger = logger;
		this._offsetService = offsetService;
		this._processor = processor;
		this._queueMonitoring = queueMonitoring;
		this._settingsService = settingsService;
		this._state = state;
	}

	public void Start()
	{
		this._logger.LogDebug("Starting state monitor.");

		// The processor gets this host before any event can reach it.
		this._processor.Initialize(this);

		this._leaderService.IsLeaderChanged += this.LeaderService_IsLeaderChanged;
		this._offsetService.OffsetChanged += this.OffsetService_OffsetChanged;
		this._state.DayPartChanged += this.State_DayPartChanged;

		// Current values are applied here because the events only report later changes.
		this.OnIsLeaderChanged(this._leaderService.IsLeader);
		this.OnOffsetChanged(this._offsetService.OffsetInternal);

		this._automationService.Start();
		this._queueMonitoring.Start();
	}

	public void Stop()
	{
		this._leaderService.IsLeaderChanged -= this.LeaderService_IsLeaderChanged;
		this._offsetService.OffsetChanged -= this.OffsetService_OffsetChanged;
		this._state.DayPartChanged -= this.State_DayPartChanged;

		if (this._isLeader == true)
		{
			// Only a leader passes false, which unsubscribes settings events and stops the
			// backgrounder.
			this.OnIsLeaderChanged(false);
		}

		this._queueMonitoring.Stop();
		this._automationService.Stop();
	}

	/// <summary>
	/// Also exposed through the host given to the processor's Initialize.
	/// </summary>
	public void Wake() => this._backgrounder.Wake();

	internal async Task<Int32> ProcessAsync(CancellationToken cancellationToken) =>
		await this._processor.ProcessAsync(cancellationToken);

	private void LeaderService_IsLeaderChanged(Boolean? isLeader)
	{
		this._logger.LogDebug("Processing leader change in state monitor.");
		this.OnIsLeaderChanged(isLeader);
	}
	private void OffsetService_OffsetChanged(DateTimeOffset newOffset, Boolean fromSync) =>
		this.OnOffsetChanged(newOffset);

	private void OnOffsetChanged(DateTimeOffset? newOffset)
	{
		// Only a value that differs from the last one reaches the processor.
		if (this._offset != newOffset)
		{
			this._offset = newOffset;
			this._processor.OnOffsetChanged(newOffset!.Value);
		}
	}

	private void OnIsLeaderChanged(Boolean? isLeader)
	{
		// Leader to anything else stops the backgrounder and unsubscribes; non-leader to true
		// subscribes and starts it. Null to false, or false to null, only notifies the processor.
		if (this._isLeader != isLeader)
		{
			this._processor.OnIsLeaderChanged();

			if (this._isLeader == true)
			{
				this._settingsService.CapacityChanged -= this.SettingsService_CapacityChanged;
				this._settingsService.CapacityScheduleChanged -= this.SettingsService_CapacityScheduleChanged;
				this._settingsService.DayPartChanged -= this.SettingsService_DayPartChanged;
				this._backgrounder.Stop();
			}
			else if (isLeader == true)
			{
				this._settingsService.CapacityChanged += this.SettingsService_CapacityChanged;
				this._settingsService.CapacityScheduleChanged += this.SettingsService_CapacityScheduleChanged;
				this._settingsService.DayPartChanged += this.SettingsService_DayPartChanged;
				this._backgrounder.Start();
			}

			this._isLeader = isLeader;
		}
	}

	private void SettingsService_CapacityChanged(Int32 capacity)
	{
		this._processor.OnCapacityChanged();
		// The processor is updated before the wake, so the next run sees the change.
		this._backgrounder.Wake();
	}

	private void SettingsService_CapacityScheduleChanged(Int32 capacitySchedule)
	{
		this._processor.OnCapacityScheduleChanged();
		this._backgrounder.Wake();
	}

	private void SettingsService_DayPartChanged(Int32 dayPart)
	{
		this._processor.OnDayPartSettingsChanged();
		this._backgrounder.Wake();
	}

	private void State_DayPartChanged(Guid id)
	{
		this._processor.OnActiveDayPartChanged();
		this._backgrounder.Wake();
	}
}
