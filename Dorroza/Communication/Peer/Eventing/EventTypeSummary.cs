using Dorroza.State.Eventing;

namespace Dorroza.Communication.Peer.Eventing
{
    /// <summary>
    /// Describes a collection of <see cref="EventDeviceSummary"/> for the same type of events.
    /// </summary>
    /// <param name="Name">Name of the event type.</param>
    /// <param name="Devices">Device summaries.</param>
    public record EventTypeSummary(string Name, List<EventDeviceSummary> Devices)
    {
    }
}
