/*
 * Maps synchronization data between the Site types and the local eventing types. Summaries and
 * identifiers are copied field by field. Events pass through ServerEventPacker: outgoing events
 * have their command packed into the Data string, and incoming ones are unpacked and then turned
 * into IEvent instances by the injected event converter.
 */
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;

namespace Dorroza.State.Services.Synchronization
{
    internal class ServerConverter : IServerConverter
    {
        public ServerConverter(IEventConverter eventConverter)
        {
            _eventConverter = eventConverter;
        }
        public EventSummary FromSite(Site.EventSummary summary)
        {
            return new EventSummary(summary.Devices
                .Select(i => new DeviceEventSummary(i.Device, i.StartingSequence, i.Count))
                .ToList(), summary.Ignored
                .Select(i => new EventIdentifier(i.Device, i.Sequence))
                .ToList());
        }

        public List<IEvent> FromSite(List<Site.Event> events)
        {
            return events.Select(FromSite).ToList();
        }

        public List<Site.EventIdentifier> ToSite(List<EventIdentifier> events)
        {
            return events.Select(i => new Site.EventIdentifier(i.Device, i.Sequence)).ToList();
        }

        public List<Site.DeviceEventRequest> ToSite(IEnumerable<EventRequest> requests)
        {
            return requests.Select(ToSite).ToList();
        }

        public List<Site.Event> ToSite(IEnumerable<Eventing.EventInfo> localEvents)
        {
            return localEvents.Select(ToSite).ToList();
        }

        /// <summary>
        /// Unpacking yields only the command fields; device, id, ignored flag, sequence, time and
        /// version are then copied from the site event's own properties.
        /// </summary>
        private IEvent FromSite(Site.Event serverEvent)
        {
            var eventInfo = ServerEventPacker.Unpack(serverEvent.Data);
            eventInfo.Device = serverEvent.Device;
            eventInfo.Id = serverEvent.Id;
            eventInfo.IsIgnored = serverEvent.IsIgnored;
            eventInfo.Sequence = serverEvent.Sequence;
            eventInfo.Time = serverEvent.Time;
            eventInfo.Version = serverEvent.Version;

            return _eventConverter.GetEvent(eventInfo);
        }

        /// <summary>
        /// Only the device and starting sequence are carried over; the request's count has no
        /// counterpart in the site request.
        /// </summary>
        private static Site.DeviceEventRequest ToSite(EventRequest request)
        {
            return new Site.DeviceEventRequest(request.Device, request.FromSequence);
        }

        /// <summary>
        /// Reverse of the incoming path: the command fields go into Data, and the remaining fields
        /// are copied as they are.
        /// </summary>
        private static Site.Event ToSite(Eventing.EventInfo localEvent)
        {
            return new Site.Event
            {
                Data = ServerEventPacker.Pack(localEvent),
                Device = localEvent.Device,
                Id = localEvent.Id,
                IsIgnored = localEvent.IsIgnored,
                Sequence = localEvent.Sequence,
                Time = localEvent.Time,
                Version = localEvent.Version
            };
        }

        private readonly IEventConverter _eventConverter;
    }
}
