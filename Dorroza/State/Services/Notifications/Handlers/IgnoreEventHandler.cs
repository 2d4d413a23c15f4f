/*
 * Handles a request to ignore a state event, identified by its device and sequence number. It asks
 * the event service to ignore the event. A result of false ends the handling, while true or null
 * continues. If the message came from the server, it is then broadcast.
 */
using Dorroza.Communication.Peer.Notifications;
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Site;

namespace Dorroza.State.Services.Notifications.Handlers;

internal class IgnoreEventHandler : IHandler
{
	private readonly IEventService _eventService;
	private readonly bool _fromServer;
	private readonly IgnoreEventMessage _message;
	private readonly INotificationService _notificationService;

	public IgnoreEventHandler(IgnoreEventMessage        message,
	                          bool                      fromServer,
	                          IEventService             eventService,
	                          INotificationService notificationService)
	{
		_eventService     = eventService;
		_fromServer       = fromServer;
		_message          = message;
		_notificationService = notificationService;
	}

	public async Task ExecuteAsync()
	{
		var identifier = new Dorroza.State.Eventing.EventIdentifier(_message.Event.Device,
		                                                           _message.Event.Sequence);

		bool? result = await _eventService.IgnoreEventAsync(identifier);

		// Only an explicit false stops the broadcast, so a null result is treated the same as
		// true.
		if (result == false)
		{
			return;
		}
		
		if (_fromServer)
		{
			_notificationService.Broadcast(_message);
		}
	}
}
