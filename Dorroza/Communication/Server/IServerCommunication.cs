using Dorroza.Activation.Site;
using Dorroza.Communication.Server.Activation;
using Dorroza.Communication.Server.Notifications;
using Dorroza.Device;
using Dorroza.Notification.Site;
using Dorroza.Persistence.System;

namespace Dorroza.Communication.Server;

/// <summary>
/// Interface for server communication.
/// </summary>
public interface IServerCommunication
{
	/// <summary>
	/// Gets the try last server authentication date and time.
	/// </summary>
	DateTimeOffset? LastAuthenticated { get; }

	/// <summary>
	/// Gets a <see cref="AuthenticationStatus"/> value indicating the existing state of the server authentication.
	/// </summary>
	AuthenticationStatus AuthenticationStatus { get; }

	/// <summary>
	/// Indicates whether notifications as WebSocket messages are active or not between device and site.
	/// </summary>
	bool NotificationsAreEnabled { get; set; }
	
	/// <summary>
	/// Indicates whether device is connected for notificatios or not from the site.
	/// </summary>
	bool NotificationsAreConnected { get; }

	/// <summary>
	/// Initializes server communication.
	/// </summary>
	void Initialize();

	/// <summary>
	/// Terminates server communication.
	/// </summary>
	void Terminate();

	/// <summary>
	/// Occurs when server activation status has changed.
	/// </summary>
	event Action<ActivationProgress>? ActivationProgressChanged;

	/// <summary>
	/// Creates new device activation information.
	/// </summary>
	Task<ActivationResult?> CreateActivationAsync();

	/// <summary>
	/// Cancels the current activation operation.
	/// </summary>
	void CancelActivation();

	/// <summary>
	/// Occurs when authentication status was changed.
	/// </summary>
	event Action<AuthenticationStatus>? AuthenticationStatusChanged;

	/// <summary>
	/// Evaluate device registration.
	/// </summary>
	/// <param name="registration">Device registration information.</param>
	Task EvaluateRegistrationAsync(DeviceRegistration registration);

	/// <summary>
	/// Resets the registration of the current authentication, when it is incorrectly registered in the server.
	/// When the authorization is already reset, the server responds with if there are no active registrations, and in that case service resets the authorization information and re-register the device.
	/// </summary>
	Task ClearServerRegistrationAsync();

	/// <summary>
	/// Sends the <see cref="IMessage"/> to the server via WebSocket connection.
	/// </summary>
	/// <typeparam name="T">A message type.</typeparam>
	/// <param name="message">A message.</param>
	/// <param name="cancellationToken">A <see cref="CancellationToken"/>.</param>
	/// <returns>A result that indicates whether message was send or not.</returns>
	Task<bool> SendMessageAsync<T>(T message, CancellationToken cancellationToken) where T : IMessage;

	/// <summary>
	/// Acknowledges the <see cref="IMessage"/> received from the server via WebSocket connection.
	/// </summary>
	/// <typeparam name="T">A message type.</typeparam>
	/// <param name="message">A message.</param>
	/// <param name="context">A context that was received with notification.</param>
	/// <returns>Whether message was acknowledged or not.</returns>
	Task<bool> AcknowledgeNotificationAsync<T>(T message, IMessageContext context);

	/// <summary>
	/// Subscribes callback to be called when message is received of this type.
	/// </summary>
	/// <typeparam name="T">A message type.</typeparam>
	/// <param name="handler">Message handler.</param>
	void SubscribeNotification<T>(Action<T> handler) where T : IMessage;

	/// <summary>
	/// Subscribes to callback to be called when notification is received of this type.
	/// </summary>
	/// <typeparam name="T">A message type.</typeparam>
	/// <param name="handler">Notification handler.</param>
	void SubscribeNotification<T>(Action<T, IMessageContext> handler) where T : IMessage;
}
