/*
 * Notification that carries one event; the converter on Event lets System.Text.Json serialize the
 * interface-typed event.
 */
namespace Dorroza.State.Services.Synchronization.Notifications;

using Dorroza.Notification.Site;
using Dorroza.State.Eventing;
using System.Text.Json.Serialization;

internal class StateEventGeneratedMessage : IMessage
{
    private readonly IEvent _event;

    public StateEventGeneratedMessage(IEvent @event)
    {
        _event = @event;
    }

    [JsonConverter(typeof(EventJsonConverter))]
    public IEvent Event => _event;
}
