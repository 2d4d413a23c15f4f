using Dorroza.Communication.Peer.Eventing.Tasks;
using Dorroza.Communication.Peer.Peering;
using Dorroza.State.Eventing;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Eventing
{
    /// <summary>
    /// Exposes functionality for manipulating and replicating event information between devices.
    /// </summary>
    internal class EventService : IEventServiceLocal
    {
        #region Fields

        /// <summary>
        /// Determines currently effective business date.
        /// </summary>
        private readonly ICurrentBusinessDate _currentBusinessDate;

        /// <summary>
        /// Provides logging functionality.
        /// </summary>
        private readonly ILogger<EventService> _logger;

        /// <summary>
        /// Backend repositories for storing information in event sourcing database.
        /// </summary>
        private readonly Dictionary<string, IEventStore> _eventStores = new();

        /// <summary>
        /// Peers that store events related to the key device number.
        /// </summary>
        private readonly Dictionary<byte, IPeer> _peers = new();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new <see cref="EventService"/>.
        /// </summary>
        /// <param name="eventStores">Backend repositories for storing information in event sourcing database.</param>
        /// <param name="currentBusinessDate">Determines currently effective business date.</param>
        /// <param name="logger">Provides logging functionality.</param>
        public EventService(IEnumerable<IEventStore> eventStores, ICurrentBusinessDate currentBusinessDate, ILogger<EventService> logger)
        {
            //local registration of event store based in the type of events it accepts
            _currentBusinessDate = currentBusinessDate;
            // Stores are keyed by the event type's short Name, without namespace. Incoming type
            // names must match that short name exactly. Two stores whose types share a name make
            // Dictionary.Add throw here.
            foreach (IEventStore eventStore in eventStores)
            {
                _eventStores.Add(eventStore.EventType.Name, eventStore);
            }

            _logger = logger;
        }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public async Task<List<EventTypeIdentifiers>> AddEventsAsync(List<IEvent> events, bool fromSync)
        {
            //get any registered peer of the device that the first event describes
            _ = _peers.TryGetValue(events[0].Device, out IPeer peer);

            // Only the first event's device is used to find a peer, and peer is null when none is
            // registered for it. An empty list throws at events[0].
            AddEventsTask task = new(events, fromSync, _eventStores, peer, _logger);
            List<EventTypeIdentifiers> results = await task.ExecuteAsync();

            //return any extra events
            return results;
        }

        /// <inheritdoc/>
        public async Task<List<EventInfo>> GetDeviceEventsAsync(byte device, DateOnly businessDate, List<DeviceEventTypeInfo> neededEvents)
        {
            //event details populated from the store
            List<EventInfo> events = new();

            //populate the events for each requested event type
            foreach (DeviceEventTypeInfo eventTypeInfo in neededEvents)
            {
                // Unknown type names are logged and skipped, so the result may hold fewer types
                // than requested rather than failing the whole request.
                if (_eventStores.TryGetValue(eventTypeInfo.TypeName, out IEventStore eventStore))
                {
                    //request the events for the requested event range
                    List<IEvent> newEvents = await eventStore.GetEventsAsync(businessDate, device, eventTypeInfo.StartingSequence, eventTypeInfo.Count);

                    //add the events to the result
                    events.AddRange(newEvents.Select(i => EventConverter.GetEventInfo(i)));
                }
                else
                {
                    //log unknown event source
                    _logger.LogError("Request for device events of unknown type '{Type}'.", eventTypeInfo.TypeName);
                }
            }

            //return the found events
            return events;
        }

        /// <inheritdoc/>
        public async Task<EventBusinessDateSummary> GetEventSummaryAsync(CancellationToken cancellationToken)
        {
            //use the current business date
            DateOnly businessDate = _currentBusinessDate.CurrentBusinessDate;

            //result to populate types one at a time
            List<EventTypeSummary> types = new();

            //for each event store ask for the events for the business date
            foreach (IEventStore eventStore in _eventStores.Values)
            {
                //collect the summaries from the event store
                List<EventDeviceSummary> deviceSummaries = await eventStore.GetEventSummariesAsync(businessDate);

                //packages the result in the local type
                EventTypeSummary eventSummary = new(eventStore.EventType.Name, deviceSummaries);
                // One entry per registered store, even when that store has no devices for the
                // date.
                types.Add(eventSummary);
            }

            //build the result from the event types
            EventBusinessDateSummary result = new(businessDate, types);

            //return result
            return result;
        }

        /// <inheritdoc/>
        public async Task<List<EventInfo>> GetMissingEventsAsync(DateOnly businessDate, List<EventTypeSummary> sourceSummaries)
        {
            //result of information to gather all events
            List<EventInfo> events = new();

            //for each event type summary compare against the local summary
            foreach (EventTypeSummary theirEventSummary in sourceSummaries)
            {
                //if the summary is registered locally then do work
                if (_eventStores.TryGetValue(theirEventSummary.Name, out IEventStore eventStore))
                {
                    //identify their details that we should export these events for
                    Dictionary<byte, EventDeviceSummary> theirDeviceLookup = theirEventSummary.Devices.ToDictionary(i => i.DeviceNumber);

                    //get a list of our local event summaries
                    List<EventDeviceSummary> ourDeviceSummaries = await eventStore.GetEventSummariesAsync(businessDate);

                    //for each of our summaries determine if they are missing events
                    foreach (EventDeviceSummary ourDeviceSummary in ourDeviceSummaries)
                    {
                        //determine if they are missing events for this device
                        int? missingSequence = null;
                        // The lookup above throws on duplicate device numbers. When the device is
                        // absent, TryGetValue leaves the summary null, which the next check relies
                        // on. Example: our last sequence is 10 and theirs is 7, so events are sent
                        // from 8. If theirs is 10 or more, nothing is sent. Devices that only they
                        // have are never considered here.
                        theirDeviceLookup.TryGetValue(ourDeviceSummary.DeviceNumber, out EventDeviceSummary theirDeviceEventSummary);
                        // Sequence 1 is treated as the start of a device's stream, so sending from
                        // 1 sends everything we hold for that device.
                        if (theirDeviceEventSummary is null)
                        {
                            //missing everything, get the entire event stream starting with our first event
                            missingSequence = 1;
                        }
                        else if (ourDeviceSummary.LastSequence > theirDeviceEventSummary.LastSequence)
                        {
                            //missing at least some events, find where to start to get our last
                            missingSequence = theirDeviceEventSummary.LastSequence + 1;
                        }

                        //if there is a missing set then retrieve the events for this device
                        if (missingSequence is not null)
                        {
                            //get the events from the event store to export
                            List<IEvent> missingEvents = await eventStore.GetEventsAsync(businessDate, ourDeviceSummary.DeviceNumber, missingSequence.Value);

                            //collect this type and device appropriately
                            events.AddRange(missingEvents.Select(i => EventConverter.GetEventInfo(i)));
                        }
                    }
                }
                else
                {
                    //log unknown event source
                    _logger.LogError("Received request for events of unknown type '{Type}'.", theirEventSummary.Name);
                }
            }

            //return the found events
            return events;
        }

        /// <inheritdoc/>
        public async Task IgnoreEventsAsync(DateOnly businessDate, List<EventTypeIdentifiers> events)
        {
            // Resolution of type names against the stores is left to the task, which receives the
            // same store lookup.
            IgnoreEventsTask task = new(businessDate, events, _eventStores, _logger);
            await task.ExecuteAsync();
        }

        /// <inheritdoc/>
        public void RegisterPeer(byte deviceNumber, IPeer peer)
        {
            // Dictionary.Add throws if the device already has a peer, so each device can be
            // registered only once.
            _peers.Add(deviceNumber, peer);
        }

        #endregion
    }
}
