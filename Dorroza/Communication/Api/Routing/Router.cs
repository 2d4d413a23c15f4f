using System.Collections.Concurrent;
using Dorroza.Communication.Api.Http;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Api.Routing
{
	/// <summary>
	/// Provides the router for the communication api.
	/// </summary>
	internal class Router : IRouter
	{
		private readonly IBackgrounder _backgrounder;
		private readonly IRouteMapper _mapper;
		private readonly ConcurrentQueue<IHttpListenerContext> _queue = new();
		private readonly IRequestProcessor _requestProcessor;
		private readonly List<IRouteRegistrar> _registrars;

		/// <summary>
		/// Initializes a new instance of the <see cref="Router"/> class.
		/// </summary>
		public Router(
			IEnumerable<IRouteRegistrar> registrars,
			IRouteMapper mapper,
			IRequestProcessor requestProcessor,
			IBackgrounderFactory backgroundFactory,
			ILogger<Router> logger
		)
		{
			// The background worker runs ProcessAsync whenever it is woken.
			_backgrounder = backgroundFactory.Create(ProcessAsync, logger);
			_mapper = mapper;
			_requestProcessor = requestProcessor;
			_registrars = new List<IRouteRegistrar>(registrars);
		}

		/// <summary>
		/// Initializes the instance.
		/// </summary>
		public void Initialize()
		{
			foreach (var registrar in _registrars)
			{
				// Registrars must run before Start, otherwise their prefixes and routes are not
				// yet known.
				registrar.Register(_mapper);
			}
		}

		/// <summary>
		/// Routes the provided <see cref="IHttpListenerContext"/>.
		/// </summary>
		/// <param name="context">The <see cref="IHttpListenerContext"/> to route.</param>
		public void Route(IHttpListenerContext context)
		{
			// The item is enqueued before the wake, so the worker always sees it when it runs.
			_queue.Enqueue(context);
			_backgrounder.Wake();
		}

		/// <summary>
		/// Starts operation.
		/// </summary>
		public void Start()
		{
			_backgrounder.Start();
		}

		/// <summary>
		/// Stops operation.
		/// </summary>
		public void Stop()
		{
			_backgrounder.Stop();
			// Contexts still queued after stopping are discarded without any response being
			// written.
			_queue.Clear();
		}

		/// <summary>
		/// Processes the queue until empty and then returns the amount of time this background item should sleep for until woken.
		/// </summary>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
		{
			// Requests are processed one at a time in arrival order. Cancellation leaves the
			// remaining items in the queue.
			while (!cancellationToken.IsCancellationRequested && _queue.TryDequeue(out var context))
			{
				await _requestProcessor.ProcessAsync(context, cancellationToken);
			}

			// Sleeps until the next Wake from Route.
			return Timeout.Infinite;
		}
	}
}
