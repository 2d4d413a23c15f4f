/*
 * Builds one handler object per incoming notification message. Each handler's services are
 * resolved from the service provider at the moment the handler is created. GetRequiredService
 * throws if a service is not registered. The fromServer flag is passed through only to the
 * ignore-event and purge handlers, and their behaviour depends on it. The single logger, created
 * under the NotificationDispatcher category, is shared by the handlers that log.
 */
using Dorroza.Application;
using Dorroza.Application.Restart;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.State.Services.Notifications.Handlers;
using Dorroza.State.Services.Offset.Notifications;
using Dorroza.State.Services.Synchronization;
using Dorroza.State.Services.Synchronization.Listening;
using Dorroza.State.Services.Synchronization.Notifications;
using Dorroza.State.Site;

namespace Dorroza.State.Services.Notifications;

internal class NotificationHandlerFactory : INotificationHandlerFactory
{
	private readonly ILogger _logger;
	private readonly IServiceProvider _serviceProvider;

	public NotificationHandlerFactory(IServiceProvider serviceProvider, ILogger<NotificationDispatcher> logger)
	{
		_logger = logger;
		_serviceProvider = serviceProvider;
	}

	public IHandler CreateIgnoreEvent(IgnoreEventMessage message, bool fromServer)
	{
		// The event service comes from the Eventing namespace, reached through its qualified name.
		return new IgnoreEventHandler(message,
		                              fromServer,
		                              _serviceProvider.GetRequiredService<Eventing.IEventService>(),
		                              _serviceProvider.GetRequiredService<INotificationService>());
	}

	public IHandler CreateLeaderOffsetChanged(LeaderOffsetChangedMessage message)
	{
		return new LeaderOffsetChangedHandler(message,
		                                      _serviceProvider.GetRequiredService<ISynchronizationService>());
	}

	public IHandler CreateLeaderStateSynchronized(LeaderStateSynchronizedMessage message)
	{
		return new LeaderStateSynchronizedHandler(message,
		                                          _serviceProvider.GetRequiredService<ISynchronizationService>());
	}

	public IHandler CreatePurgeLocalState(PurgeLocalStateMessage message, bool fromServer)
	{
		// Creating this handler resolves the state service, restarter factory, notification
		// service and device configuration, even when the message will only be forwarded.
		return new PurgeLocalStateHandler(message,
		                                  fromServer,
		                                  _serviceProvider.GetRequiredService<IStateServiceInternal>(),
		                                  _serviceProvider.GetRequiredService<IApplicationRestarterFactory>(),
		                                  _serviceProvider.GetRequiredService<INotificationService>(),
		                                  _serviceProvider.GetRequiredService<IDeviceHostConfigProperties>(),
		                                  _logger);
	}

	public IHandler CreateStateEventGenerated(StateEventGeneratedMessage message)
	{
		// The event listener is resolved here, so the handler sees the same registered instance
		// that OffsetMonitor checks for queued events, provided it is registered as a singleton.
		return new StateEventGeneratedHandler(message,  
		                                      _serviceProvider.GetRequiredService<IEventListenerService>(),
		                                      _logger);
	}
}
