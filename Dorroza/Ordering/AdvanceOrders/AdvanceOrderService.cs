using Dorroza.Communication.Peer.Leadership;
using Dorroza.Ordering.AdvanceOrders.Changes;
using Dorroza.Ordering.AdvanceOrders.Synchronization;
using Dorroza.Ordering.AdvanceOrders.Tasks;
using Dorroza.Ordering.Persistence;
using Dorroza.Threading;
using Dorroza.State.AdvanceOrders;
using Dorroza.State.AdvanceOrders.Site;
using Microsoft.Extensions.Logging;
using SiteAdvanceOrder = Dorroza.State.AdvanceOrders.Site.AdvanceOrder;

namespace Dorroza.Ordering.AdvanceOrders
{
    /// <summary>
    /// The advance order service.
    /// </summary>
    internal class AdvanceOrderService : IAdvanceOrderService
    {
        /// <summary>
        /// The backgrounder.
        /// </summary>
        private readonly IBackgrounder _backgrounder;

        /// <summary>
        /// Our change notifier.
        /// </summary>
        private readonly IAdvanceOrderChangeNotifierInternal _changeNotifier;

        /// <summary>
        /// Our leader service.
        /// </summary>
        private readonly ILeaderService _leaderService;

        /// <summary>
        /// Our advance order list.
        /// </summary>
        private readonly IAdvanceOrderList _list;

        /// <summary>
        /// Our logger.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Our advance order queuer.
        /// </summary>
        private readonly IAdvanceOrderQueuer _queuer;

        /// <summary>
        /// Our repository.
        /// </summary>
        private readonly IOrderingRepository _repository;

        /// <summary>
        /// Our advance order saver.
        /// </summary>
        private readonly IAdvanceOrderSaver _saver;

        /// <summary>
        /// Our advance order synchronizer.
        /// </summary>
        private readonly IAdvanceOrderSynchronizer _synchronizer;

        /// <summary>
        /// Our advance order translator.
        /// </summary>
        private readonly IAdvanceOrderTranslator _translator;

        /// <summary>
        /// Initializes the advance order service.
        /// </summary>
        /// <param name="repository">
        /// The repository.
        /// </param>
        /// <param name="queuer">
        /// The advance order queuer.
        /// </param>
        /// <param name="synchronizer">
        /// The advance order synchronizer.
        /// </param>
        /// <param name="list">
        /// The advance order list.
        /// </param>
        /// <param name="saver">
        /// The advance order saver.
        /// </param>
        /// <param name="advanceOrderTranslator">
        /// The advance order translator.
        /// </param>
        /// <param name="changeNotifier">
        /// The change notifier.
        /// </param>
        /// <param name="leaderService">
        /// The leader service.
        /// </param>
        /// <param name="backgrounderFactory">
        /// The backgrounder factory.
        /// </param>
        /// <param name="logger">
        /// The logger.
        /// </param>
        public AdvanceOrderService(
            IOrderingRepository repository,
            IAdvanceOrderQueuer queuer,
            IAdvanceOrderSynchronizer synchronizer,
            IAdvanceOrderList list,
            IAdvanceOrderSaver saver,
            IAdvanceOrderTranslator advanceOrderTranslator,
            IAdvanceOrderChangeNotifierInternal changeNotifier,
            ILeaderService leaderService,
            IBackgrounderFactory backgrounderFactory,
            ILogger<AdvanceOrderService> logger
            )
        {
            // InitializeAsync and ProcessAsync are handed to the backgrounder. ProcessAsync
            // returns the delay in milliseconds before it is needed again, or -1 for none.
            _backgrounder = backgrounderFactory.Create(
                ProcessAsync,
                InitializeAsync,
                logger: logger
                );
            _changeNotifier = changeNotifier;
            _leaderService = leaderService;
            _list = list;
            _logger = logger;
            _queuer = queuer;
            _repository = repository;
            _saver = saver;
            _synchronizer = synchronizer;
            _translator = advanceOrderTranslator;
        }

        /// <summary>
        /// Occurs when the advance order list changes.
        /// </summary>
        public event Action? AdvanceOrdersChanged
        {
            // Subscriptions are forwarded straight to the list, so the list holds the handlers and
            // raises the event.
            add => _list.AdvanceOrdersChanged += value;
            remove => _list.AdvanceOrdersChanged -= value;
        }

        /// <summary>
        /// Adds an advance order.
        /// </summary>
        /// <param name="order">
        /// The order.
        /// </param>
        public async Task AddOrderAsync(AdvanceOrder order)
        {
            var task = new AddOrderTask(
                order,
                _translator,
                _repository,
                _list,
                _synchronizer,
                _changeNotifier
                );

            await task.ExecuteAsync();

            // Waking after an add lets an order that is already inside the window be queued
            // without waiting for the current delay to run out.
            _backgrounder.Wake();
        }

        /// <summary>
        /// Cancels an advance order.
        /// </summary>
        /// <param name="id">
        /// The order's id.
        /// </param>
        public async Task CancelOrderAsync(Guid id)
        {
            var task = new CancelOrderTask(
                id,
                _repository,
                _list,
                _translator,
                _synchronizer,
                _changeNotifier,
                _logger
                );

            await task.ExecuteAsync();
        }

        /// <summary>
        /// Gets an order by id.
        /// </summary>
        /// <param name="id">
        /// The order id.
        /// </param>
        public AdvanceOrder? GetOrder(Guid id)
        {
            // Returns null for any order not held in the list, including one that has already been
            // queued, since queuing removes it.
            var persistenceOrder = _list.GetById(id);

            if (persistenceOrder == null)
                return null;

            return _translator.ToLocal(persistenceOrder);
        }

        /// <summary>
        /// Gets all orders.
        /// </summary>
        /// <param name="receivedOnly">
        /// Get orders received by this device only.
        /// </param>
        public List<AdvanceOrder> GetOrders(bool receivedOnly = true)
        {
            // Orders received by this device come from the in-memory list. Otherwise the
            // repository is read with false.
            if (receivedOnly)
            {
                return _list.Orders
                    .Select(_translator.ToLocal)
                    .ToList();
            }

            var persistenceOrders = Task.Run(() =>
                    _repository.GetAdvanceOrdersAsync(false, CancellationToken.None)
                )
                .GetAwaiter()
                .GetResult();

            return persistenceOrders
                .Select(_translator.ToLocal)
                .ToList();
        }

        /// <summary>
        /// Gets orders by their requested times.
        /// </summary>
        /// <param name="requests">
        /// The requests.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        public async Task<List<SiteAdvanceOrder>> GetOrdersAsync(
            List<AdvanceOrderRequest> requests,
            CancellationToken cancellationToken
            )
        {
            var task = new GetOrdersTask(requests, _repository, _translator);
            return await task.ExecuteAsync(cancellationToken);
        }

        /// <summary>
        /// Queues an advance order.
        /// </summary>
        /// <param name="id">
        /// The advance order id.
        /// </param>
        public async Task QueueOrderAsync(Guid id)
        {
            // No wake is needed here, because a successful queue raises OrderQueued, and its
            // handler wakes the backgrounder.
            await _queuer.QueueOrderAsync(id);
        }

        /// <summary>
        /// Reconciles orders between two devices.
        /// </summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        public async Task<ReconcileReply> ReconcileOrdersAsync(
            ReconcileRequest request,
            CancellationToken cancellationToken
            )
        {
            var task = new ReconcileOrdersTask(request, _repository);
            return await task.ExecuteAsync(cancellationToken);
        }

        /// <summary>
        /// Saves an existing advance order.
        /// </summary>
        /// <param name="order">
        /// The order to save.
        /// </param>
        /// <param name="sourceDevice">
        /// The source device for the save.
        /// </param>
        public async Task SaveOrderAsync(
            SiteAdvanceOrder order,
            int sourceDevice
            )
        {
            var task = new SaveOrderTask(
                order,
                sourceDevice,
                _synchronizer,
                _saver,
                _leaderService,
                _logger
                );

            // The processing pass is woken only when the save task reports true.
            if (await task.ExecuteAsync())
                _backgrounder.Wake();
        }

        /// <summary>
        /// Start the advance order service.
        /// </summary>
        public void Start()
        {
            _backgrounder.Start();
        }

        /// <summary>
        /// Stops advance order service.
        /// </summary>
        public void Stop()
        {
            _backgrounder.Stop();
        }

        /// <summary>
        /// Initialize the advance order service.
        /// </summary>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        internal async Task InitializeAsync(CancellationToken cancellationToken)
        {
            // The list is filled before the queuer subscribes and initializes, so the first
            // processing pass already sees the stored orders.
            var orders = await _repository.GetAdvanceOrdersAsync(
                true,
                cancellationToken
                );

            _list.AddRange(orders);

            // Handlers are attached before Initialize so that no event raised by the queuer goes
            // unheard.
            _queuer.OrderQueued += Queuer_OrderQueued;
            _queuer.OrdersQueued += Queuer_OrdersQueued;
            _queuer.WakeRequested += Queuer_WakeRequested;
            _queuer.Initialize();

            // The synchronizer's wake requests are connected before it initializes, for the same
            // reason.
            _synchronizer.WakeRequested += Synchronizer_WakeRequested;
            _synchronizer.Initialize();
        }

        /// <summary>
        /// Processes any work to do.
        /// </summary>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// The time in milliseconds until this needs to be called again,
        /// or -1 for no timeout.
        /// </returns>
        internal async Task<int> ProcessAsync(
            CancellationToken cancellationToken
            )
        {
            // The queuer runs first. It hands newly queued orders to the synchronizer through its
            // events during this call, so they are synchronized in the same pass.
            var wait = await _queuer.QueueOrdersAsync(cancellationToken);
            var timeout = await _synchronizer.SynchronizeAsync(cancellationToken);

            // The shorter of the two delays wins, and null means no deadline. Example: 900000 and
            // 5000 give 5000. If both are null the result is -1.
            if (timeout != null)
            {
                if (wait != null)
                    wait = Math.Min(wait.Value, timeout.Value);
                else
                    wait = timeout;
            }

            return wait ?? -1;
        }

        /// <summary>
        /// Handles an order being queued.
        /// </summary>
        /// <param name="order">
        /// The order.
        /// </param>
        private void Queuer_OrderQueued(AdvanceOrder order)
        {
            // Each order queued singly is handed to the synchronizer, and then the pass is woken
            // so peers hear about it promptly.
            _synchronizer.Queue(order, false);
            _backgrounder.Wake();
        }

        /// <summary>
        /// Handles orders being queued.
        /// </summary>
        /// <param name="orders">
        /// The orders.
        /// </param>
        private void Queuer_OrdersQueued(List<AdvanceOrder> orders)
        {
            // A batch is handed over in full before a single wake, rather than waking once per
            // order.
            foreach (var order in orders)
                _synchronizer.Queue(order, false);

            _backgrounder.Wake();
        }

        /// <summary>
        /// Handles the queuer requesting a wake.
        /// </summary>
        private void Queuer_WakeRequested()
            => _backgrounder.Wake();

        /// <summary>
        /// Handles the synchronizer requesting a wake.
        /// </summary>
        private void Synchronizer_WakeRequested()
            => _backgrounder.Wake();
    }
}
