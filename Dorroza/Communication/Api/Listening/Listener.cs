using System.Net;
using Dorroza.Communication.Api.Http;
using Dorroza.Communication.Api.Routing;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Api.Listening
{
	/// <summary>
	/// Provides an implementation for listening for api requests.
	/// </summary>
	internal class Listener : IListener
	{
		private readonly IBackgrounder _backgrounder;

		private IHttpListener? _listener;

		private readonly IHttpListenerFactory _listenerFactory;

		private readonly ILogger _logger;

		private int _port;

		private readonly IRouteMap _routeMap;

		private readonly IRouter _router;

		private ListeningStatus _status = ListeningStatus.None;

		private bool _terminated;

		/// <summary>
		/// Gets the listening status.
		/// </summary>
		public ListeningStatus Status => _status;

		/// <summary>
		/// Occurs when the <see cref="Status"/> changes.
		/// </summary>
		public event Action<ListeningStatus>? StatusChanged;

		/// <summary>
		/// Initializes a new instance of the <see cref="Listener"/> class.
		/// </summary>
		public Listener(
			IHttpListenerFactory listenerFactory,
			IRouter router,
			IRouteMap routeMap,
			IBackgrounderFactory backgrounderFactory,
			ILogger<Listener> logger
		)
		{
			_backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
			_listenerFactory = listenerFactory;
			_logger = logger;
			_routeMap = routeMap;
			_router = router;
		}

		/// <summary>
		/// Starts operation.
		/// </summary>
		/// <param name="port">The port to listen for api requests.</param>
		public void Start(int port)
		{
			// Clears any earlier terminating stop so status changes are reported again.
			_terminated = false;
			_port = port;

			_backgrounder.Start();
		}

		/// <summary>
		/// Stops operation.
		/// </summary>
		/// <param name="terminating">Indicates if this operation is part of a terminating application and will ignore further status changes.</param>
		public void Stop(bool terminating)
		{
			_terminated = terminating;

			// Stopping the listener ends the GetContextAsync loop in ProcessCoreAsync.
			_listener?.Stop();

			_backgrounder.Stop();
		}

		/// <summary>
		/// Processes listening for web requests.
		/// </summary>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
		{
			try
			{
				// Only the error codes below are logged. Any other exception propagates to the
				// backgrounder.
				await ProcessCoreAsync();
			}
			catch (HttpListenerException error) when (error.ErrorCode is 183 or 48)
			{
				//- Access rights issue or port probably already in use
				_logger.LogError("Failed listening for API traffic: {Error}", error.Message);
			}

			return Timeout.Infinite;
		}

		/// <summary>
		/// Processes listening for web requests.
		/// </summary>
		private async Task ProcessCoreAsync()
		{
			// full reports whether the wildcard bind succeeded or the localhost fallback was used.
			var listener = StartListener(out var full);

			try
			{
				_listener = listener;
				var listenStatus = full ? ListeningStatus.AllAddresses : ListeningStatus.LocalHostOnly;

				SetStatus(listenStatus);

				try
				{
					// Each context is handed to the router's queue, so accepting the next request
					// never waits on processing.
					while (_listener.IsListening)
					{
						IHttpListenerContext context;

						try
						{
							context = await listener.GetContextAsync();
						}
						catch (ObjectDisposedException) when (listener.IsListening)
						{
							//- The listener already answered this request itself (such as 411 for a POST without a body) and closed its response
							continue;
						}

						_router.Route(context);
					}
				}
				catch (HttpListenerException error) when (error.ErrorCode == 995)
				{
					//- Ignore, this can happen when a request is aborted
				}
				catch (ObjectDisposedException)
				{
					//- Ignore, this sometimes happen when the application shuts down and the listener is disposed before receiving fully terminated
				}
				finally
				{
					// Cleared before the status is reset, so Stop after this point has no listener
					// to stop.
					_listener = null;
					SetStatus(ListeningStatus.None);
				}
			}
			finally
			{
				// Disposing closes the underlying HttpListener.
				listener?.Dispose();
			}
		}

		/// <summary>
		/// Registers the route prefixes with the <see cref="HttpListener"/>.
		/// </summary>
		private void RegisterPrefixes(IHttpListener listener, string host, int port)
		{
			// Each prefix ends with "/", as HttpListener requires.
			var baseUrl = $"http://{host}:{port}";

			foreach (var prefix in _routeMap.GetPrefixes())
			{
				listener.Prefixes.Add($"{baseUrl}/{prefix}/");
			}
		}

		/// <summary>
		/// Sets the listening status.
		/// </summary>
		/// <param name="status">The new <see cref="ListeningStatus"/>.</param>
		private void SetStatus(ListeningStatus status)
		{
			// After a terminating stop, status is frozen and no events are raised.
			if (_terminated) return;

			if (_status != status)
			{
				_status = status;
				StatusChanged?.Invoke(status);
			}
		}

		/// <summary>
		/// Starts the <see cref="IHttpListener"/>.
		/// </summary>
		/// <param name="full">If the <see cref="IHttpListener"/> could start listening on all available IP addresses.</param>
		/// <returns>The <see cref="IHttpListener"/> that was started.</returns>
		private IHttpListener StartListener(out bool full)
		{
			var listener = _listenerFactory.CreateListener();

			// "+" binds every host name, which can be refused with access denied.
			RegisterPrefixes(listener, "+", _port);

			try
			{
				listener.Start();
				full = true;
			}
			catch (HttpListenerException error) when (error.ErrorCode == 5)
			{
				//- Listening on all IP addresses require UAC, fall back to listening only on the localhost.

				full = false;
				_logger.LogError("Access Denied listening for API traffic on all IP addresses.  Reverting to listening just on localhost.");

				// The failed listener is closed before a fresh one is created, since its prefixes
				// cannot be reused.
				listener.Dispose();

				listener = _listenerFactory.CreateListener();

				RegisterPrefixes(listener, "localhost", _port);

				try
				{
					listener.Start();
				}
				catch
				{
					// Disposed before rethrowing so the listener is not leaked. ProcessAsync then
					// handles or propagates the error.
					listener.Dispose();

					throw;
				}
			}

			return listener;
		}
	}
}
