/*
 * Puts the program's server-side services behind one facade and registers them with dependency
 * injection. ServerCommunication forwards status, events and calls to the authentication,
 * notification, activation and registration services. Initialize starts authentication and then
 * notifications, and Terminate stops them in that same order. AddServerCommunication registers the
 * service graph, and AddServerConnection configures three named HTTP clients plus the notification
 * settings, deriving the WebSocket address from the server URL.
 */
using Dorroza.Activation.Site;
using Dorroza.Application;
using Dorroza.Authentication.Site;
using Dorroza.Communication.Server.Activation;
using Dorroza.Communication.Server.Authentication;
using Dorroza.Communication.Server.Authorization;
using Dorroza.Communication.Server.Clients;
using Dorroza.Communication.Server.Connection;
using Dorroza.Communication.Server.Notifications;
using Dorroza.Communication.Server.Notifications.WebSockets;
using Dorroza.Net.Http;
using Dorroza.Notification.Site;
using Dorroza.Persistence.System;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Text.Json;
using System.Reflection;
using Dorroza.Json;

namespace Dorroza.Communication.Server;

internal static class JsonSerializerOptionsCache
{
	/// <summary>
	/// Web defaults give camelCase property names and case-insensitive reading. Properties holding
	/// their default value are left out when writing, and type metadata comes from the
	/// source-generated context rather than from reflection.
	/// </summary>
	internal static JsonSerializerOptions Web { get; } = new JsonSerializerOptions(
		JsonSerializerDefaults.Web)
	{
		DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
		TypeInfoResolver = ServerSerializationSourceGenerationContext.Default
	};
}

internal class ServerCommunication : IServerCommunication
{
	private readonly IActivationService _activationService;
	private readonly IAuthenticationService _authenticationService;
	private readonly ILogger _logger;
	private readonly INotificationService _notificationService;
	private readonly IRegistrationsServiceClientInternal _registrationServiceClient;

	public ServerCommunication(IAuthenticationService authenticationService,
		INotificationService notificationService,
		IActivationService activationService,
		IRegistrationsServiceClientInternal registrationServiceClient,
		ILogger<ServerCommunication> logger)
	{
		_activationService = activationService;
		_authenticationService = authenticationService;
		_logger = logger;
		_notificationService = notificationService;
		_registrationServiceClient = registrationServiceClient;
	}

	public AuthenticationStatus AuthenticationStatus => _authenticationService.Status;

	public DateTimeOffset? LastAuthenticated => _authenticationService.LastAuthenticated;

	public bool NotificationsAreEnabled
	{
		get => _notificationService.IsEnabled;
		set => _notificationService.IsEnabled = value;
	}

	/// <summary>
	/// Reports false while notifications are disabled, even if the service still reports a
	/// connection.
	/// </summary>
	public bool NotificationsAreConnected =>
		_notificationService.IsEnabled && _notificationService.IsConnected;

	/// <summary>
	/// The add and remove accessors pass handlers straight to the wrapped service, so the handlers
	/// are stored there and this class keeps no delegate list of its own.
	/// </summary>
	public event Action<ActivationProgress>? ActivationProgressChanged
	{
		add => _activationService.ActivationProgressChanged += value;
		remove => _activationService.ActivationProgressChanged -= value;
	}

	public event Action<AuthenticationStatus>? AuthenticationStatusChanged
	{
		add => _authenticationService.StatusChanged += value;
		remove => _authenticationService.StatusChanged -= value;
	}

	public Task<bool> AcknowledgeNotificationAsync<T>(T message, IMessageContext context)
		=> _notificationService.AcknowledgeAsync(message, context);

	public void CancelActivation() => _activationService.CancelActivation();

	public async Task ClearServerRegistrationAsync()
		=> await _registrationServiceClient.DeleteDeviceRegistrationAsync();

	public Task<ActivationResult> CreateActivationAsync()
		=> _activationService.CreateActivationAsync();

	public async Task EvaluateRegistrationAsync(DeviceRegistration deviceRegistration)
		=> await _authenticationService.EvaluateRegistrationAsync(deviceRegistration);

	public void Initialize()
	{
		_logger.LogDebug("Initializing server communication.");
		_authenticationService.Start();
		_notificationService.Start();
	}

	public async Task<bool> SendMessageAsync<T>(T message,
		CancellationToken cancellationToken) where T : IMessage
		=> await _notificationService.SendAsync(message, cancellationToken);

	public void SubscribeNotification<T>(Action<T> handler) where T : IMessage
		=> _notificationService.Subscribe(handler);

	public void SubscribeNotification<T>(Action<T, IMessageContext> handler) where T : IMessage
		=> _notificationService.Subscribe(handler);

	public void Terminate()
	{
		_authenticationService.Stop();
		_notificationService.Stop();
	}
}

public static class ServiceCollectionExtensions
{
	public static IServiceCollection AddServerCommunication(this IServiceCollection services)
	{
		services.AddSingleton<IAuthenticationService, AuthenticationService>();
		services.AddSingleton<IAuthorizer, Authorizer>();
		services.AddSingleton<IDeviceHostSystemIdProvider, DatabaseDeviceHostSystemIdProvider>();
		services.AddSingleton<IBasicAuthorizationProvider, BasicAuthorizationProvider>();
		// Transient because each HTTP client pipeline built with AddHttpMessageHandler needs its
		// own handler instance.
		services.AddTransient<AuthorizationMessageHandler>();
		services.AddSingleton<IAuthenticationServiceClient, AuthenticationServiceClient>();
		services.AddSingleton<IRegistrationsServiceClientInternal, RegistrationsServiceClient>();
		// Resolves the same singleton registered for the internal interface, so both interfaces
		// share one RegistrationsServiceClient instance.
		services.AddSingleton<IRegistrationsServiceClient>(i =>
			i.GetRequiredService<IRegistrationsServiceClientInternal>());
		services.AddSingleton<Dorroza.Net.Http.IHttpClientFactory, HttpClientFactory>();
		services.AddSingleton<IServerCommunication, ServerCommunication>();
		services.AddSingleton<INotificationService, NotificationService>();
		// The NotificationService singleton also serves IServerConnectionStatus, so
		// INotificationService must be assignable to that interface.
		services.AddSingleton<IServerConnectionStatus>(
			i => i.GetRequiredService<INotificationService>());
		services.AddSingleton<IClientWebSocketFactory, ClientWebSocketFactory>();
		services.AddSingleton<IMessageSerializer, MessageSerializer>();
		services.AddSingleton<INotificationListenerFactory, NotificationListenerFactory>();
		services.AddSingleton<IActivationService, ActivationService>();
		services.AddSingleton<ISettingsEditor, SettingsEditor>();
		services.AddSingleton<IActivationProcessor, ActivationProcessor>();
		services.AddSingleton<IActivationsServiceClient, ActivationsServiceClient>();

		return services;
	}

	public static IServiceCollection AddServerConnection(this IServiceCollection services,
		string serverUrl, bool autoConnect = true, Assembly? applicationAssembly = null)
	{
		// Common setup for the clients that call the server: the base address comes from
		// serverUrl, and the user agent is taken from the application assembly.
		static void ConfigureHttpClient(HttpClient httpClient, string server,
			Assembly applicationAssembly)
		{
			httpClient.BaseAddress = new Uri(server);
			httpClient.SetUserAgent(applicationAssembly);
		}

		services.AddSingleton<IServerConnectionFactory, ServerConnectionFactory>();
		// The "Basic" client gets the base address and resilience but no authorization handler,
		// while the default-named client below also runs AuthorizationMessageHandler.
		services.AddHttpClient("Basic", i => ConfigureHttpClient(i, serverUrl, applicationAssembly!))
			.AddStandardResilienceHandler();
		services.AddHttpClient(Options.DefaultName, i => ConfigureHttpClient(i, serverUrl,
			applicationAssembly!)).AddHttpMessageHandler<AuthorizationMessageHandler>()
			.AddStandardResilienceHandler();
		// "External" has no base address, so requests made with it need absolute URIs.
		services.AddHttpClient("External", i => i.SetUserAgent(applicationAssembly!))
			.AddStandardResilienceHandler();

		// Notifications are enabled only when autoConnect is true, and ServerUrl stays unset
		// otherwise.
		var notificationSettings = new NotificationSettings
		{
			Enabled = autoConnect,
		};

		if (autoConnect)
		{
			notificationSettings.ServerUrl =
				new Uri(serverUrl.Replace("https://", "wss://ws-").Replace("http://", "ws://"));
		}

		// Registered as a single instance, so every consumer that resolves NotificationSettings
		// gets this one object.
		services.AddSingleton(notificationSettings);

		return services;
	}
}
