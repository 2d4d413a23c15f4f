/*
 * Internal contract for the event store: it records, applies, ignores, loads and serves events,
 * and tracks per-device sequences and the last synchronization time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.State.Eventing;

namespace Dorroza.State.Services.Eventing;

internal interface IEventService
{
    event Action<EventsAddedDetails> EventsAdded;
    event Action<EventsIgnoredDetails> EventsIgnored;

    /// <summary>
    /// Records and applies a generated event.
    /// </summary>
    Task AddGeneratedEventAsync(IEvent evt);
 
    /// <summary>
    /// AddReceivedEventsTask treats a true result as applied and raises EventAdded for it.
    /// </summary>
    Task<bool> AddReceivedEventAsync(IEvent @event);

    /// <summary>
    /// The options are the flags AddReceivedEventsTask takes; that task yields null when an event
    /// throws and otherwise the events that became ignored while applied.
    /// </summary>
    Task<List<EventIdentifier>?> AddReceivedEventsAsync(
        List<IEvent> events, 
        int? fromDevice = null, 
        AddReceivedEventsOptions options = AddReceivedEventsOptions.None);
 
    /// <summary>
    /// Gets the specified events
    /// </summary>
    /// <param name="maxEvents">Maximum number of events to pull</param>
    Task<List<EventInfo>> GetEventsAsync(
        List<EventRequest> neededEvents, 
        int maxEvents, 
        CancellationToken cancellationToken);

    Task<IEvent?> GetLastEventAsync();

    Task<DateTimeOffset?> GetLastSynchronizedAsync(CancellationToken cancellationToken);

    /// <summary>
    /// AddReceivedEventsTask, with IgnoreDuplicates set, skips an event whose sequence is lower
    /// than this value.
    /// </summary>
    int? GetNextSequence(int device);

    Task<EventSummary> GetSummaryAsync(CancellationToken cancellationToken);

    /// <summary>
    /// IgnoreEventTask, with the same result type, yields true when newly ignored, false when
    /// already ignored and null when the repository returns null.
    /// </summary>
    Task<bool?> IgnoreEventAsync(EventIdentifier @event);

    Task<List<EventIdentifier>> IgnoreEventsAsync(
        List<EventIdentifier> events, 
        int? fromDevice = null, 
        CancellationToken cancellationToken = default);

    /// <summary>
    /// LoadEventsTask returns Unsupported only on a first load.
    /// </summary>
    Task<EventLoadResult> LoadEventsAsync(CancellationToken cancellationToken);

    Task SetLastSynchronizedAsync(DateTimeOffset time, CancellationToken cancellationToken);
}
