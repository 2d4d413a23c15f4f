using Dorroza.Api.Order;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Ordering.AdvanceOrders.Changes;
using Dorroza.Ordering.Api;
using Dorroza.Ordering.Persistence;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.State;
using Dorroza.State.AdvanceOrders;
using Dorroza.State.Services;
using Microsoft.Extensions.Logging;
using AdvanceOrderStatus = Dorroza.State.AdvanceOrders.AdvanceOrderStatus;

namespace Dorroza.Ordering.AdvanceOrders
{
    /// <summary>
    /// Queues advance orders when their times come.
    /// </summary>
    internal class AdvanceOrderQueuer : IAdvanceOrderQueuer
    {
        /// <summary>
        /// The translator to covert orders.
        /// </summary>
        private readonly IAdvanceOrderTranslator _advanceOrderTranslator;

        /// <summary>
        /// The API order translator to convert orders.
        /// </summary>
        private readonly IApiOrderTranslator _apiOrderTranslator;

        /// <summary>
        /// The change notifier.
        /// </summary>
        private readonly IAdvanceOrderChangeNotifierInternal _changeNotifier;

        /// <summary>
        /// Whether the advance order queuer was initialized.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// The leader service.
        /// </summary>
        private readonly ILeaderService _leaderService;

        /// <summary>
        /// The advance order list.
        /// </summary>
        private readonly IAdvanceOrderList _list;

        /// <summary>
        /// The logger.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The ordering repository.
        /// </summary>
        private readonly IOrderingRepository _repository;

        /// <summary>
        /// The settings service.
        /// </summary>
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// The state.
        /// </summary>
        private readonly IState _state;

        /// <summary>
        /// The state service.
        /// </summary>
        private readonly IStateService _stateService;

        /// <summary>
        /// The time provider.
        /// </summary>
        private readonly ITimeProvider _timeProvider;

        /// <summary>
        /// The threshold number.
        /// </summary>
        private int? _thresholdNumber;

        /// <summary>
        /// The threshold time.
        /// </summary>
        private TimeSpan? _thresholdTime;

        /// <summary>
        /// Initializes an advance order queuer.
        /// </summary>
        /// <param name="list">
        /// The advance order list.
        /// </param>
        /// <param name="state">
        /// The state.
        /// </param>
        /// <param name="repository">
        /// The ordering repository.
        /// </param>
        /// <param name="advanceOrderTranslator">
        /// The advance order translator to convert orders.
        /// </param>
        /// <param name="changeNotifier">
        /// The change notifier.
        /// </param>
        /// <param name="apiOrderTranslator">
        /// The API order translator.
        /// </param>
        /// <param name="stateService">
        /// The state service.
        /// </param>
        /// <param name="settingsService">
        /// The settings service.
        /// </param>
        /// <param name="leaderService">
        /// The leader service.
        /// </param>
        /// <param name="timeProvider">
        /// The time provider.
        /// </param>
        /// <param name="logger">
        /// The logger.
        /// </param>
        public AdvanceOrderQueuer(
            IAdvanceOrderList list,
            IState state,
            IOrderingRepository repository,
            IAdvanceOrderTranslator advanceOrderTranslator,
            IAdvanceOrderChangeNotifierInternal changeNotifier,
            IApiOrderTranslator apiOrderTranslator,
            IStateService stateService,
            ISettingsService settingsService,
            ILeaderService leaderService,
            ITimeProvider timeProvider,
            ILogger<AdvanceOrderQueuer> logger
            )
        {
            _advanceOrderTranslator = advanceOrderTranslator;
            _apiOrderTranslator = apiOrderTranslator;
            _changeNotifier = changeNotifier;
            _leaderService = leaderService;
            _list = list;
            _logger = logger;
            _repository = repository;
            _settingsService = settingsService;
            _state = state;
            _stateService = stateService;
            _timeProvider = timeProvider;
        }

        /// <summary>
        /// Gets the threshold time.
        /// </summary>
        internal TimeSpan? ThresholdTime
            => _thresholdTime;

        /// <summary>
        /// Raised when an advance order is queued.
        /// </summary>
        /// <param name="order">
        /// The advance order.
        /// </param>
        public event Action<AdvanceOrder>? OrderQueued;

        /// <summary>
        /// Raised when the queuer decides the
        /// advance order synchronizer should
        /// service its queue.
        /// </summary>
        public event Action? WakeRequested;

        /// <summary>
        /// Raised when multiple advance orders are queued.
        /// </summary>
        public event Action<List<AdvanceOrder>>? OrdersQueued;

        /// <summary>
        /// Initializes the queuer.
        /// </summary>
        public void Initialize()
        {
            _settingsService.SystemSettingsChanged
                += SettingsService_SystemSettingsChanged;
            _settingsService.ThresholdChanged
                += SettingsService_ThresholdChanged;
            _leaderService.IsLeaderChanged += LeaderService_IsLeaderChanged;
            // This runs the settings handler once to load the current threshold. It happens before
            // _initialized is set, so no wake is raised during setup.
            SettingsService_SystemSettingsChanged();
            // Set only after subscribing and loading, so later threshold changes cause a wake.
            _initialized = true;
        }

        /// <summary>
        /// Queues an advance order.
        /// </summary>
        /// <param name="id">
        /// The advance order id.
        /// </param>
        public async Task QueueOrderAsync(Guid id)
        {
            // Live state is checked first because a queued order has already left the list.
            // Without this check, a repeat request would only report an unknown order and would
            // not say it was already queued.
            if (_state.GetOrder(id) != null)
            {
                _logger.LogWarning(
                    $"Ignoring request to queue already queued advance"
                    + $" order {{Id}}.",
                    id
                    );
                return;
            }

            var persistenceOrder = _list.GetById(id);

            if (persistenceOrder == null)
            {
                _logger.LogWarning(
                    $"Ignoring request to queue unknown advance order {{Id}}.",
                    id
                    );
                return;
            }

            await QueueOrderAsync(persistenceOrder, true);
        }

        /// <summary>
        /// Queues pending advance orders.
        /// </summary>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// The time in milliseconds until this needs to be called again,
        /// or null for no timeout.
        /// </returns>
        public async Task<int?> QueueOrdersAsync(CancellationToken cancellationToken)
        {
            // queue everything up to the threshold
            // (if we are the active ordering device)

            if (_leaderService.IsLeader != true)
                return null;

            // With no threshold configured, every held order counts as due. Example: a threshold
            // of 30 minutes at 12:00 queues every order requested before 12:30.
            var thresholdTime = _thresholdTime == null
                ? DateTimeOffset.MaxValue
                : _timeProvider.GetLocalNow() + _thresholdTime.Value;

            var persistenceOrders = _list.GetRequestedBefore(thresholdTime);
            var advanceOrders = new List<AdvanceOrder>();

            foreach (var persistenceOrder in persistenceOrders)
            {
                var advanceOrder = await QueueOrderAsync(persistenceOrder, false);

                if (advanceOrder != null)
                    advanceOrders.Add(advanceOrder);
            }

            if (advanceOrders.Count > 0)
                OrdersQueued?.Invoke(advanceOrders);

            var nextTime = _list.GetNextRequestedTime();

            if (nextTime == null)
                return null;

            // With no threshold configured, every held order is already due.
            if (_thresholdTime == null)
                return 0;

            // This is the delay until the next held order enters the window. Example: next request
            // 12:45, now 12:00, threshold 30 minutes gives 15 minutes, or 900000 ms. Rounding up
            // avoids waking a fraction early and finding nothing due. An overdue order gives 0,
            // which means run again at once.
            return (int)Math.Max(
                Math.Ceiling(
                    (
                        nextTime.Value
                        - _timeProvider.GetLocalNow()
                        - _thresholdTime!.Value
                    )
                    .TotalMilliseconds
                ),
                0
            );
        }

        /// <summary>
        /// Handles a change to whether we are the leader.
        /// </summary>
        /// <param name="isLeader">
        /// Whether we are the leader.
        /// </param>
        private void LeaderService_IsLeaderChanged(bool? isLeader)
        {
            // wake up if we are becoming leader

            if (isLeader == true)
                WakeRequested?.Invoke();
        }

        /// <summary>
        /// Queues an advance order.
        /// </summary>
        /// <param name="persistenceOrder">
        /// The persistence order.
        /// </param>
        /// <param name="report">
        /// Report asynchronously rather than in the call.
        /// </param>
        private async Task<AdvanceOrder?> QueueOrderAsync(
            AdvanceOrderInfo persistenceOrder,
            bool report
            )
        {
                    // Removing the order from the list is what claims it. If the order is already
                    // gone because another path queued it or it was cancelled, nothing is added to
                    // live state, so each order is queued at most once.
                    if (!_list.RemoveOrder(persistenceOrder.Id))
                        return null;

            var advanceOrder = _advanceOrderTranslator.ToLocal(persistenceOrder);
            var apiOrder = _advanceOrderTranslator.ToApi(advanceOrder);

            // The live order is given the advance order's id, which is what lets the live-state
            // check in the public overload recognize an order that is already queued.
            var newOrder = _apiOrderTranslator.ToState(
                apiOrder,
                advanceOrder.Id,
                advanceOrder.Application,
                true
                );

            await _stateService.AddOrderAsync(newOrder);

            // The queued time and status are set on the stored order first and then copied to the
            // local copy, so the saved record, the event payload and the change notification all
            // carry the same values.
            persistenceOrder.QueuedTime = _timeProvider.GetLocalNow();
            persistenceOrder.Status = AdvanceOrderStatus.Queued;

            advanceOrder.QueuedTime = persistenceOrder.QueuedTime;
            advanceOrder.Status = persistenceOrder.Status;

            await _repository.UpdateAdvanceOrderAsync(persistenceOrder);

            // A batch pass passes false here and raises OrdersQueued once with the whole set
            // instead. The change notifier below is still told about every order one at a time.
            if (report)
                OrderQueued?.Invoke(advanceOrder);

            _changeNotifier.NotifyQueued(advanceOrder);

            return advanceOrder;
        }

        /// <summary>
        /// Assigns the value to <see cref="ThresholdTime"/>.
        /// </summary>
        /// <param name="thresholdTime">
        /// The value to assign.
        /// </param>
        private void SetThresholdTime(TimeSpan? thresholdTime)
        {
            if (thresholdTime != _thresholdTime)
            {
                _thresholdTime = thresholdTime;

                // A new window can make held orders due now or move the next due time, so the
                // processing pass has to run again.
                if (_initialized)
                    WakeRequested?.Invoke();
            }
        }

        /// <summary>
        /// Handles a change to system settings.
        /// </summary>
        private void SettingsService_SystemSettingsChanged()
        {
            var systemSettings = _settingsService.GetSystemSettings();

            // we will only be informed of this event when the threshold
            // NUMBER changes but the event doesn't filter for that
            
            if (systemSettings.AdvanceOrderThreshold != _thresholdNumber)
            {
                // The number is recorded before the threshold handler is called, because that
                // handler drops any number that does not match _thresholdNumber.
                _thresholdNumber = systemSettings.AdvanceOrderThreshold;
                
                if (_thresholdNumber != null)
                {
                    SettingsService_ThresholdChanged(_thresholdNumber
                        .Value);
                    return;
                }

                // Clearing the threshold number clears the time as well, which makes every held
                // order due.
                SetThresholdTime(null);
            }
        }

        /// <summary>
        /// Handles a threshold change.
        /// </summary>
        /// <param name="thresholdNumber">
        /// The threshold number.
        /// </param>
        private void SettingsService_ThresholdChanged(int thresholdNumber)
        {
            // Changes to thresholds other than the one the system settings select are ignored.
            // When no number is selected, every change is ignored.
            if (thresholdNumber != _thresholdNumber)
                return;

            var threshold = _settingsService.GetThreshold(
                thresholdNumber,
                false
                );

            // A missing threshold entry leaves the time null, which is treated the same as having
            // no threshold.
            SetThresholdTime(threshold?.Value);
        }
    }
}
