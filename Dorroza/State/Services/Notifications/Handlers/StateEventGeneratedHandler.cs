/*
 * Logs the identifier of an incoming state event and hands the event to the event listener
 * service. It completes synchronously.
 */
using Dorroza.State.Eventing;
using Dorroza.State.Services.Synchronization.Listening;
using Dorroza.State.Services.Synchronization.Notifications;

namespace Dorroza.State.Services.Notifications.Handlers;

internal class StateEventGeneratedHandler : IHandler
{
	private readonly IEventListenerService _eventListener;
	private readonly ILogger _logger;
	private readonly StateEventGeneratedMessage _message;

	public StateEventGeneratedHandler(StateEventGeneratedMessage message,
	                                  IEventListenerService eventListener,
	                                  ILogger              logger)
	{
		_eventListener = eventListener;
		_logger        = logger;
		_message       = message;
	}

	public Task ExecuteAsync()
	{
		_logger.LogDebug("Received event {Event}.", _message.Event.GetIdentifier());
		_eventListener.ReceiveEvent(_message.Event);
		return Task.CompletedTask;
	}
}
