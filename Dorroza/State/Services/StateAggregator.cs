/*
 * Keeps a cached summary of the event store (current offset, event count, ignored-event count and
 * most recent event) and notifies listeners when the summary or the offset changes. The first
 * GetStateSummaryAsync call loads the counts and last event from the event service, captures the
 * offset, and subscribes to added and ignored events; after that the handlers keep the cache
 * current. An offset change to a different value clears the cache, so the next summary request
 * reloads it. All change notifications run on the thread pool.
 */
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Offset;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services
{
  #region Snippet:Aggregator_IStateAggregator
  internal class StateAggregator : IStateAggregator
  {
    private int _eventCount;
    private readonly IEventService _eventService;
    private bool _eventsLoaded;
    private int _ignoredEventCount;
    private IEvent? _lastEvent;
    private readonly ILogger<StateAggregator> _logger;
    private DateTimeOffset? _offset;
    private readonly IOffsetServiceInternal _offsetService;
    private bool _summaryInitialized;


    public StateAggregator(IOffsetServiceInternal offsetService, IEventService eventService, ILogger<StateAggregator> logger)
    {
      _eventService = eventService;
      _logger = logger;
      _offsetService = offsetService;

      // Subscribed in the constructor so that offset changes are forwarded even before any summary
      // has been requested.
      _offsetService.OffsetChanged += OffsetService_OffsetChanged;
    }

    public event EventHandler<DateTimeOffset>? OffsetChanged;
    public event EventHandler? StateSummaryChanged;

    public async Task<StateSummary> GetStateSummaryAsync()
    {
      // An offset change resets this flag to false, which forces a fresh load here. Any counts the
      // handlers added in the meantime are overwritten by the reload.
      if (!_eventsLoaded)
      {
        _lastEvent = await _eventService.GetLastEventAsync();
        await LoadEventCountsAsync();
        _eventsLoaded = true;
      }

      // Runs once per instance. The event-service subscriptions are made only here, and offset
      // changes never clear this flag, so subscribers are never added twice.
      if (!_summaryInitialized)
      {
        _offset = _offsetService.Offset;
        _summaryInitialized = true;
        _eventService.EventsAdded += EventService_EventsAdded;
        _eventService.EventsIgnored += EventService_EventsIgnored;
      }

      var summary = new StateSummary
      {
        Offset = _offset.Value,
        EventCount = _eventCount,
        IgnoredEventCount = _ignoredEventCount
      };

      if (_lastEvent != null)
      {
        summary.LastEventIdentifier = new EventIdentifier(_lastEvent.Device, _lastEvent.Sequence);
        summary.LastEventTime = _lastEvent.Created;
      }

      return summary;
    }
    #endregion

    private void EventService_EventsAdded(EventsAddedDetails details)
    {
      // Only the batch's final event is compared with the cached one. For example, if the cached
      // event was created at 10:00 and the batch ends at 09:59, the cached event is kept.
      var lastEvent = details.Events[^1];
      if (_lastEvent == null || _lastEvent.Created < lastEvent.Created)
      {
        _lastEvent = lastEvent;
      }

      _eventCount += details.Events.Count;

      RaiseStateSummaryChanged();
    }

    private void EventService_EventsIgnored(EventsIgnoredDetails details)
    {
      _ignoredEventCount += details.Ignored.Count;
      RaiseStateSummaryChanged();
    }

    private async Task LoadEventCountsAsync()
    {
      var summary = await _eventService.GetSummaryAsync(CancellationToken.None);
      _eventCount = summary.Devices.Sum(i => i.Count);
      _ignoredEventCount = summary.Ignored.Count;
    }

    private void OffsetService_OffsetChanged(DateTimeOffset newOffset, bool fromSync)
    {
      RaiseOffsetChanged(newOffset);

      // Before the first summary request, only the offset event is raised. After initialization,
      // the summary event is raised even when the offset value is unchanged.
      if (_summaryInitialized)
      {
        if (_offset != newOffset)
        {
          _offset = newOffset;
          _lastEvent = null;
          _eventCount = 0;
          _ignoredEventCount = 0;
          _eventsLoaded = false;
        }
        RaiseStateSummaryChanged();
      }
    }

    private void RaiseOffsetChanged(DateTimeOffset newOffset)
    {
      // The delegate is copied before the null check, so the queued task invokes the subscribers
      // present at this moment. A handler that throws is logged instead of propagating back to the
      // offset service's caller.
      var offsetChanged = OffsetChanged;
      if (offsetChanged != null)
      {
        Task.Run(() =>
        {
          try
          {
            offsetChanged(this, newOffset);
          }
          catch (Exception ex)
          {
            _logger.LogAndReportError(ex, "Unexpected exception reporting offset change.");
          }
        });
      }
    }

    private void RaiseStateSummaryChanged()
    {
      var stateSummaryChanged = StateSummaryChanged;
      if (stateSummaryChanged != null)
      {
        Task.Run(() =>
        {
          try
          {
            stateSummaryChanged(this, EventArgs.Empty);
          }
          catch (Exception ex)
          {
            _logger.LogAndReportError(ex, "Unexpected exception reporting state summary change.");
          }
        });
      }
    }
  }
}
