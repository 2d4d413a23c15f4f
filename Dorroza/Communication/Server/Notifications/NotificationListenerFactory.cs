/*
 * Builds a new NotificationListener for each WebSocket it is given, passing along the serializer,
 * backgrounder factory and logger it was constructed with, so each listener gets its own
 * background runner and UTF-8 decoder state.
 */
using Dorroza.Communication.Server.Notifications.WebSockets;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Server.Notifications;

internal class NotificationListenerFactory : INotificationListenerFactory
{
	private readonly IBackgrounderFactory _backgrounderFactory;
	private readonly ILogger<NotificationService> _logger;
	private readonly IMessageSerializer _messageSerializer;

	public NotificationListenerFactory(IMessageSerializer messageSerializer,
		IBackgrounderFactory backgrounderFactory, ILogger<NotificationService> logger)
	{
		_backgrounderFactory = backgrounderFactory;
		_logger = logger;
		_messageSerializer = messageSerializer;
	}

	public INotificationListener CreateListener(IClientWebSocket webSocket)
		=> new NotificationListener(webSocket, _messageSerializer, _backgrounderFactory, _logger);
}
