/*
 * Handles a request to purge local state. A purge runs the state service's purge and then restarts
 * the application. A request from the server is acted on only when the target device is this
 * device. Otherwise it is sent on to the target device. A request from the leader is acted on with
 * no device check.
 */
using Dorroza.Application;
using Dorroza.Application.Restart;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.State.Site;

namespace Dorroza.State.Services.Notifications.Handlers;

internal class PurgeLocalStateHandler : IHandler
{
	private readonly IApplicationRestarterFactory _applicationRestarterFactory;
	private readonly IDeviceHostConfigProperties _deviceHostConfigProperties;
	private readonly bool _fromServer;
	private readonly ILogger _logger;
	private readonly PurgeLocalStateMessage _message;
	private readonly INotificationService _notificationService;
	private readonly IStateServiceInternal _stateService;

	public PurgeLocalStateHandler(PurgeLocalStateMessage             message,
	                              bool                               fromServer,
	                              IStateServiceInternal              stateService,
	                              IApplicationRestarterFactory       applicationRestarterFactory,
	                              INotificationService notificationService,
	                              IDeviceHostConfigProperties        deviceHostConfigProperties,
	                              ILogger              logger)
	{
		_applicationRestarterFactory = applicationRestarterFactory;
		_deviceHostConfigProperties     = deviceHostConfigProperties;
		_fromServer                  = fromServer;
		_logger                      = logger;
		_message                     = message;
		_notificationService = notificationService;
		_stateService                = stateService;
	}

	public async Task ExecuteAsync()
	{
		if (_fromServer)
		{
			// Compares the message's device with this device's configured number.
			if (_deviceHostConfigProperties.Number == _message.Device)
			{
				_logger.LogInformation("Received request from server to purge local state.");
				await PurgeLocalStateAsync();
			}
			else
			{
				_logger.LogInformation("Received request from server to purge local state on " +
				                       "{Device}.", _message.Device);
				
				// The same message is passed on to the device it names.
				_notificationService.SendAsync(_message.Device,
				                               _message, 
				                               CancellationToken.None);
			}
			
			return;
		}
		
		_logger.LogInformation("Received request from leader to purge local state.");
		await PurgeLocalStateAsync();
	}
	
	/// <summary>
	/// The purge is awaited before the restart is requested, so the restart begins only after the
	/// local state has been purged. CancellationToken.None means the purge cannot be cancelled.
	/// </summary>
	private async Task PurgeLocalStateAsync()
	{
		await _stateService.PurgeLocalStateAsync(CancellationToken.None);
		
		_logger.LogInformation("Restarting due to local state purge.");
		_applicationRestarterFactory.Create().RestartAsync();
	}
}
