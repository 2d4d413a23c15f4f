/*
 * Keeps one authenticated WebSocket to the notification server open while the feature is enabled,
 * dispatches incoming messages to subscribers by exact runtime type, and sends messages back over
 * the open socket. A backgrounder runs ProcessAsync, which connects, installs a listener and
 * returns a wait in milliseconds, or -1 when disabled, offline, unauthorized or canceled.
 * Enabling, authorization, regained network and lost connections wake the backgrounder. Disabling,
 * any non-Authorized status, lost connections and Stop tear down through StopCommunication.
 * _lockObject guards the fields these paths share.
 */
using Dorroza.Communication.Server.Authentication;
using Dorroza.Communication.Server.Clients;
using Dorroza.Communication.Server.Notifications.WebSockets;
using Dorroza.Threading;
using Dorroza.Notification.Site;
using Dorroza.Text;
using Dorroza.Text.Json;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Server.Notifications
{
  class NotificationService : INotificationService, IServerConnectionStatus
  {
    internal const int ConnectRetryIntervalMilliseconds = 5000;
    /// <summary>
    /// After a successful connect, ProcessAsync returns 7200000 − 300000 = 6900000 ms (115
    /// minutes), so a replacement socket is opened before the server's auto-disconnect and swapped
    /// in.
    /// </summary>
    private const int ServerAutoDisconnectMilliseconds = 7200000;
    private const int NewConnectionEarlyMilliseconds = 300000;

    private readonly IAuthenticationService _authenticationService;
    private readonly IBackgrounder _backgrounder;
    private readonly ICommunicationStatus _communicationStatus;
    private readonly IEncoding _encoding;
    private readonly IJsonSerializer _jsonSerializer;
    private readonly INotificationListenerFactory _listenerFactory;
    private readonly ILogger<NotificationService> _logger;
    private readonly NotificationSettings _settings;
    private readonly IClientWebSocketFactory _webSocketFactory;
    /// <summary>
    /// Guards _isEnabled, _canceler and _listener, which are read and swapped by the backgrounder,
    /// event handlers and public callers.
    /// </summary>
    private readonly Lock _lockObject = new();
    /// <summary>
    /// Keyed by exact message type; a received message is looked up by its runtime type, so
    /// handlers registered for a base type or interface are not called for derived types.
    /// </summary>
    private readonly Dictionary<Type, List<Action<IMessage, IMessageContext>>> _subscriptions = [];

    /// <summary>
    /// Created per connection cycle in ProcessAsync and linked to the backgrounder's token. It is
    /// kept for replacement connections, canceled by StopCommunication, and tied into each send.
    /// </summary>
    private CancellationTokenSource? _canceler;
    private bool _isConnected;
    private bool _isEnabled;
    private INotificationListener? _listener;
    private EventHandler<bool>? _connectionStatusChanged;

    public NotificationService(
        NotificationSettings settings,
        IClientWebSocketFactory webSocketFactory,
        INotificationListenerFactory listenerFactory,
        IJsonSerializer jsonSerializer,
        IEncodingFactory encodingFactory,
        IAuthenticationService authenticationService,
        ICommunicationStatus communicationStatus,
        IBackgrounderFactory backgrounderFactory,
        ILogger<NotificationService> logger)
    {
      _authenticationService = authenticationService;
      _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
      _communicationStatus = communicationStatus;
      _encoding = encodingFactory.CreateUTF8();
      _jsonSerializer = jsonSerializer;
      _logger = logger;
      _listenerFactory = listenerFactory;
      _settings = settings;
      _webSocketFactory = webSocketFactory;
    }

    internal CancellationTokenSource? Canceler
    { get { return _canceler; } }

    public bool IsConnected
    { get { return _isConnected; } }

    public bool IsEnabled
    {
      get { return _isEnabled; }

      set
      {
        // Only an off-to-on change wakes the backgrounder. SetIsEnabled returns false for an
        // unchanged value and for disabling, which it handles itself by stopping communication.
        if (SetIsEnabled(value))
        {
          _backgrounder.Wake();
        }
      }
    }

    internal INotificationListener? Listener
    { get { return _listener; } }

    public async Task<bool> AcknowledgeAsync<T>(T message, IMessageContext context)
    {
      // The context must be the MessageContext built in Listener_NotificationReceived and carry an
      // ID; for a message received without one, Value throws InvalidOperationException.
      AcknowledgeMessage acknowledgeMessage = new() { Id = ((MessageContext)context).Id!.Value };
      return await SendAsync(acknowledgeMessage, CancellationToken.None);
    }

    event EventHandler<bool>? IServerConnectionStatus.StatusChanged
    { add { _connectionStatusChanged += value; } remove { _connectionStatusChanged -= value; } }

    /// <summary>
    /// Returns false rather than throwing in these cases: there is no listener, the socket is not
    /// open, the token is canceled at any checkpoint, or the send fails with WebSocketException or
    /// cancellation. It returns true once the whole text frame has been sent.
    /// </summary>
    public async Task<bool> SendAsync<T>(T message, CancellationToken cancellationToken) where T : IMessage
    {
      var webSocket = _listener?.WebSocket;

      if (webSocket == null)
      {
        return false;
      }

      if (webSocket.State != WebSocketState.Open)
      {
        return false;
      }

      if (cancellationToken.IsCancellationRequested)
      {
        return false;
      }

      var messageJson = _jsonSerializer.Serialize(message, JsonSerializerOptionsCache.Web);

      if (cancellationToken.IsCancellationRequested)
      {
        return false;
      }

      var messageBytes = _encoding.GetBytes(messageJson);

      if (cancellationToken.IsCancellationRequested)
      {
        return false;
      }

      // Ties the send to the current connection. With no caller token, _canceler's token is used
      // directly; otherwise a linked source cancels on either token, so StopCommunication aborts
      // pending sends. With no active canceler, the caller's token is used unchanged.
      CancellationTokenSource? canceler = null;

      using (_lockObject.EnterScope())
      {
        if (_canceler == null)
        {
          canceler = null;
        }
        else if (cancellationToken == CancellationToken.None)
        {
          cancellationToken = _canceler.Token;
        }
        else
        {
          canceler = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, _canceler.Token);

          cancellationToken = canceler.Token;
        }
      }

      try
      {
        await webSocket.SendAsync(
            messageBytes,
            WebSocketMessageType.Text,
            true,
            cancellationToken);
      }
      catch (WebSocketException)
      {
        return false;
      }
      catch (OperationCanceledException)
      {
        return false;
      }
      finally
      {
        // Only a linked source created in this call is disposed; _canceler belongs to the
        // connection cycle.
        canceler?.Dispose();
      }

      return true;
    }

    public void Start()
    {
      _authenticationService.StatusChanged += AuthenticationService_StatusChanged;
      _communicationStatus.NetworkAvailabilityChanged += CommunicationStatus_NetworkAvailabilityChanged;

      _backgrounder.Start();
    }

    public void Stop()
    {
      _backgrounder.Stop();

      StopCommunication();
    }

    public void Subscribe<T>(Action<T> handler) where T : IMessage
    {
      Subscribe<T>((m, c) => handler(m));
    }

    public void Subscribe<T>(Action<T, IMessageContext> handler) where T : IMessage
    {
      // Handlers accumulate per type, so subscribing the same handler twice calls it twice, in
      // subscription order.
      if (!_subscriptions.TryGetValue(typeof(T), out var handlers))
      {
        handlers = [];
        _subscriptions.Add(typeof(T), handlers);
      }

      // The cast cannot fail, because this list is only reached through the key typeof(T), which
      // is looked up by the received message's exact runtime type.
      handlers.Add((i, context) => handler((T)i, context));
    }

    private void AuthenticationService_StatusChanged(AuthenticationStatus newStatus)
    {
      bool stopCommunication;

      using (_lockObject.EnterScope())
      {
        // Any status other than Authorized closes the socket, since the connection was authorized
        // with the old login.
        if (newStatus == AuthenticationStatus.Authorized)
        {
          stopCommunication = false;

          // Reconnects only while the flag is set; ProcessAsync still re-checks the settings and
          // the flag under the lock.
          if (_isEnabled)
          {
            _backgrounder.Wake();
          }
        }
        else
        {
          stopCommunication = true;
        }
      }

      // Runs outside the lock, so the listener shutdown and the StatusChanged(false) event do not
      // happen while holding it.
      if (stopCommunication)
      {
        StopCommunication();
      }
    }

    private void CommunicationStatus_NetworkAvailabilityChanged(bool isAvailable)
    {
      if (isAvailable)
      {
        _backgrounder.Wake();
      }
    }

    /// <summary>
    /// Returns a wait with no socket, or null with a connected socket. The wait is -1 for no
    /// network, no authorization or a null access token, and 5000 ms when the WebSocket handshake
    /// fails with WebSocketException. Other exceptions dispose the socket and propagate.
    /// </summary>
    private async Task<(int?, IClientWebSocket?)> ConnectAsync(CancellationToken cancellationToken)
    {
      if (!_communicationStatus.IsNetworkAvailable)
      {
        _logger.LogTrace("Unable to connect due to no network.");
        return (-1, null);
      }

      if (_authenticationService.Status != AuthenticationStatus.Authorized)
      {
        _logger.LogTrace("Unable to connect due to no authorization.");
        return (-1, null);
      }

      var accessToken = await _authenticationService.AuthorizeAsync(cancellationToken);

      if (accessToken == null)
      {
        _logger.LogTrace("Unable to connect due to failed authorization.");
        return (-1, null);
      }

      var webSocket = _webSocketFactory.CreateWebSocket();

      // The header must be set before ConnectAsync, because ClientWebSocket options cannot change
      // once connecting starts, so a fresh token is fetched for each connection.
      webSocket.Options.SetRequestHeader("Authorization", "Bearer " + accessToken);

      try
      {
        await webSocket.ConnectAsync(_settings.ServerUrl, cancellationToken);
      }
      catch (WebSocketException wsException)
      {
        _logger.LogError("Failed establishing WebSocket: {Message}", wsException.Message);

        // The socket is disposed on every failure path, so only a connected socket leaves this
        // method.
        webSocket.Dispose();

        return (ConnectRetryIntervalMilliseconds, null);
      }
      catch
      {
        webSocket.Dispose();

        throw;
      }

      return (null, webSocket);
    }

    internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
      // Checks enabling and lazily creates _canceler under the lock. One canceler then spans a
      // connection cycle, including replacement connections, and stopping the backgrounder's token
      // also cancels the connect.
      using (_lockObject.EnterScope())
      {
        if (!_settings.Enabled || !_isEnabled)
        {
          return -1;
        }

        if (_canceler == null)
        {
          _canceler = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        }
      }

      try
      {
        var (wait, webSocket) = await ConnectAsync(_canceler.Token);

        // A non-null wait means no socket was produced; it is handed back to the backgrounder as
        // is.
        if (wait != null)
        {
          return wait.Value;
        }

        var listener = _listenerFactory.CreateListener(webSocket!);

        listener.NotificationReceived += Listener_NotificationReceived;

        listener.ConnectionLost += Listener_ConnectionLost;

        // On the first connection, the listener is published and the connected status is raised.
        // On a replacement, the new listener is started before the old one is stopped and no
        // status change is raised, so subscribers see one continuous connection.
        if (_listener == null)
        {
          _logger.LogDebug("New web socket connection established.");

          using (_lockObject.EnterScope())
          {
            _listener = listener;
          }

          listener.Start();

          UpdateConnected(true);
        }
        else
        {
          _logger.LogDebug("Replacement web socket connection established.");

          INotificationListener? oldListener;

          using (_lockObject.EnterScope())
          {
            oldListener = _listener;

            _listener = listener;
          }

          listener.Start();

          StopListener(oldListener);
        }

        return ServerAutoDisconnectMilliseconds - NewConnectionEarlyMilliseconds;
      }
      catch (TaskCanceledException)
      {
        // Cancellation drops the cycle's canceler so the next run creates a new one, and it
        // returns -1 rather than an error.
        using (_lockObject.EnterScope())
        {
          _canceler?.Dispose();

          _canceler = null;
        }

        return -1;
      }
      catch
      {
        using (_lockObject.EnterScope())
        {
          // Any other failure also resets the canceler before the exception is rethrown to the
          // backgrounder.
          _canceler?.Dispose();

          _canceler = null;
        }

        throw;
      }
    }

    /// <summary>
    /// A dropped socket tears everything down, raising StatusChanged(false), then wakes the
    /// backgrounder to reconnect.
    /// </summary>
    private void Listener_ConnectionLost()
    {
      StopCommunication();

      _backgrounder.Wake();
    }

    private void Listener_NotificationReceived(IMessage message, Guid? id)
    {
      var messageType = message.GetType();

      // Messages with no subscribers for their exact type are only logged. An ID, when present, is
      // passed on through MessageContext so handlers can acknowledge it.
      if (_subscriptions.TryGetValue(messageType, out var handlers))
      {
        if (id != null)
        {
          _logger.LogDebug("Processing notification of type {Type} with ID {Id}.", messageType, id);
        }
        else
        {
          _logger.LogDebug("Processing notification of type {Type}.", messageType);
        }

        var context = new MessageContext(id);

        // Handlers run synchronously on the thread raising the listener event, in subscription
        // order; an exception from one stops the rest.
        handlers.ForEach(i => i.Invoke(message, context));
      }
      else
      {
        _logger.LogDebug("No subscriptions for received message of type {Type}.", messageType);
      }
    }

    /// <summary>
    /// Returns true only for a change from disabled to enabled. A change to disabled stops
    /// communication here and returns false, as does an unchanged value.
    /// </summary>
    private bool SetIsEnabled(bool isEnabled)
    {
      bool stopCommunication = false;

      using (_lockObject.EnterScope())
      {
        if (_isEnabled == isEnabled)
        {
          return false;
        }

        _isEnabled = isEnabled;

        if (_isEnabled)
        {
          return true;
        }

        stopCommunication = true;
      }

      if (stopCommunication)
      {
        StopCommunication();
      }

      return false;
    }

    /// <summary>
    /// Takes and clears both fields under the lock, so two concurrent calls cannot both cancel or
    /// stop the same connection, then acts outside it. StatusChanged(false) is raised on every
    /// call, even when nothing was connected.
    /// </summary>
    private void StopCommunication()
    {
      CancellationTokenSource? canceler;
      INotificationListener? listener;

      using (_lockObject.EnterScope())
      {
        canceler = _canceler;
        _canceler = null;

        listener = _listener;
        _listener = null;
      }

      canceler?.Cancel();

      if (listener != null)
      {
        StopListener(listener);
      }

      UpdateConnected(false);
    }

    private void StopListener(INotificationListener listener)
    {
      // ConnectionLost is detached before Stop, so a loss event raised while stopping an old
      // listener cannot tear down its replacement.
      listener.ConnectionLost -= Listener_ConnectionLost;

      listener.Stop();

      listener.NotificationReceived -= Listener_NotificationReceived;
    }

    private void UpdateConnected(bool isConnected)
    {
      _isConnected = isConnected;

      _connectionStatusChanged?.Invoke(this, isConnected);
    }
  }
}
