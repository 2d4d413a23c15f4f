/*
 * Recalculates the offset on a three-hour cycle and advances the offset service when the result
 * differs from the current value. ProcessAsync is polled and returns a wait in milliseconds, or
 * -1. It does nothing while the monitor is disabled, before anything has scheduled a check, before
 * the check is due, or before the server synchronization status reports synchronized. Initialize
 * must run first: it stores the host and subscribes to the Synchronized event, which wakes the
 * host when the monitor is enabled. OnDayPartChanged forces an immediate check. OnOffsetChanged
 * schedules the next one three hours after the new offset.
 */
using Dorroza.State.Services.Offset;
using Dorroza.State.Services.Synchronization;
using Dorroza.State.Services.Synchronization.Listening;

namespace Dorroza.State.Services.Monitoring;

internal class OffsetMonitor : IOffsetMonitor
{
	internal const int CheckFrequencyMilliseconds = 10800000; // every three hours

	private bool _enabled;
	private readonly IEventListenerService _eventListenerService;
	private IStateMonitorHost? _host;
	private readonly ILogger _logger;
	/// <summary>
	/// Null until OnDayPartChanged or OnOffsetChanged sets it, so ProcessAsync returns -1 until one
	/// of them runs.
	/// </summary>
	private DateTimeOffset? _nextDue;
	private readonly IOffsetCalculator _offsetCalculator;
	private readonly IOffsetServiceInternal _offsetService;
	private readonly IServerSynchronizationStatusService _serverSynchronizationStatus;
	private readonly ITimeProvider _timeProvider;

	/// <summary>
	/// Delay in milliseconds (30 seconds) before retrying while the event listener still has queued
	/// events.
	/// </summary>
	internal const int EventCheckFrequency = 30000;

	public OffsetMonitor(IOffsetServiceInternal                offsetService,
	                     IOffsetCalculator                     offsetCalculator,
	                     IEventListenerService                 eventListenerService,
	                     IServerSynchronizationStatusService   serverSynchronizationStatus,
	                     ITimeProvider                         timeProvider,
	                     ILogger<OffsetMonitor>                logger)
	{
		_eventListenerService      = eventListenerService;
		_logger                    = logger;
		_offsetCalculator          = offsetCalculator;
		_offsetService             = offsetService;
		_serverSynchronizationStatus = serverSynchronizationStatus;
		_timeProvider              = timeProvider;
	}

	public void Enable(bool enable)
	{
		_enabled = enable;
	}

	public void Initialize(IStateMonitorHost host)
	{
		_host = host;
		_serverSynchronizationStatus.Synchronized += ServerSynchronizationStatus_Synchronized;
	}

	public void OnDayPartChanged()
	{
		_nextDue = _timeProvider.GetLocalNow();
	}

	public void OnOffsetChanged(DateTimeOffset newOffset)
	{
		_nextDue = newOffset.AddMilliseconds(CheckFrequencyMilliseconds);
	}

	public async Task<int> ProcessAsync(CancellationToken cancellationToken)
	{
		if (!_enabled)
		{
			return -1;
		}
		
		if (_nextDue == null)
		{
			_logger.LogDebug("Offset evaluation not yet needed.");
			return -1;
		}

		TimeSpan timeUntilNextDue = _nextDue.Value - _timeProvider.GetLocalNow();
		// Rounds up, so a check that is not yet due never yields zero.
		var      waitTime         = (int) Math.Ceiling(timeUntilNextDue.TotalMilliseconds);

		if (waitTime > 0)
		{
			_logger.LogDebug("Offset evaluation not due until {NextDue}.", _nextDue.Value);
			return waitTime;
		}

		if (!_serverSynchronizationStatus.IsSynchronized)
		{
			_logger.LogDebug("Can't evaluate offset until state synchronized with server.");
			// Returns -1 instead of a delay. The Synchronized handler wakes the host once
			// synchronization completes.
			return -1;
		}
        
		if (_eventListenerService.HasQueuedEvents)
		{
			_logger.LogWarning("Delaying evaluating of offset until queued events all processed.");
			return EventCheckFrequency;
		}  
        
		_logger.LogDebug("Evaluating offset.");
		
		// The offset is advanced only when the calculated value differs from the service's current
		// internal offset.
		DateTimeOffset newOffset = _offsetCalculator.CalculateNext();

		if (newOffset != _offsetService.OffsetInternal)
		{
			_logger.LogInformation("Advancing offset to {NewOffset}.", newOffset);
			await _offsetService.AdvanceOffsetAsync(newOffset, cancellationToken);
		}
		else
		{
			_logger.LogDebug("Offset already set correctly.");
		}

		// The next check is measured from the end of this evaluation, not from the previous due
		// time.
		_nextDue = _timeProvider.GetLocalNow().AddMilliseconds(CheckFrequencyMilliseconds);
		_logger.LogDebug("Next offset evaluation: {NextDue}.", _nextDue.Value);
		
		return CheckFrequencyMilliseconds;
	}

	private void ServerSynchronizationStatus_Synchronized()
	{
		if (_enabled)
		{
			_logger.LogDebug("Waking state monitor due to server state synchronized.");
			_host?.Wake();
		}
	}
}
