/*
 * Declares the repository operations the state layer uses: adding, querying, ignoring and deleting
 * events, and reading per-device sequences and summaries. It also covers checking for unsupported
 * events against a minimum version and keeping an offset and a last-synchronized time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Persistence;
using Dorroza.State.Eventing;

namespace Dorroza.State.Persistence
{
    public interface IStateRepository : IRepository
    {
        /// <summary>
        /// AddEvent and GetDeviceSequences are synchronous and take no cancellation token.
        /// </summary>
        void AddEvent(Event evt);

        Task DeleteAllStateAsync(CancellationToken cancellationToken);

        Task<HashSet<Guid>> DeleteEventsBeforeAsync(DateTimeOffset before, CancellationToken cancellationToken);

        List<DeviceSequence> GetDeviceSequences();

        Task<List<Event>> GetEventsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// This overload takes a list of requests and a maximum count alongside the token.
        /// </summary>
        Task<List<Event>> GetEventsAsync(List<EventRequest> requests, Int32 maxEvents, CancellationToken cancellationToken);

        Task<List<DeviceEventSummary>> GetEventSummariesAsync(CancellationToken cancellationToken);

        Task<List<EventIdentifier>> GetIgnoredEventsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// The token is optional here, unlike on the other asynchronous members.
        /// </summary>
        Task<Event?> GetLastEventAsync(CancellationToken cancellationToken = default);

        Task<DateTimeOffset?> GetLastSynchronizedAsync(CancellationToken cancellationToken);

        Task<DateTimeOffset?> GetOffsetAsync(CancellationToken cancellationToken);

        Task<Boolean> HasUnsupportedEvents(Int32 minimumVersion, CancellationToken cancellationToken);

        /// <summary>
        /// The nullable result leaves callers three outcomes to handle.
        /// </summary>
        Task<Boolean?> IgnoreEventAsync(EventIdentifier eventId, CancellationToken cancellationToken);

        Task SetOffsetAsync(DateTimeOffset offset, CancellationToken cancellationToken);

        Task SetLastSynchronizedAsync(DateTimeOffset time, CancellationToken cancellationToken);
    }
}
