/*
 * Supplies backlog, in-progress and finished counts for one station, and signals when they may
 * have changed. Initialize must run first: it loads the station's settings and, by station type,
 * fetches the make, expo or fulfillment queue and subscribes to its status and collection events.
 * Each of those handlers just invokes Changed. The count methods read that queue on every call,
 * and Dispose removes whichever subscriptions were made.
 */
using Dorroza.Settings;
using Dorroza.State;

namespace Dorroza.Shell.Providers;

internal class QueueCountProvider
    :   IQueueCountProvider
    ,   IDisposable
{
    #region Fields

    private readonly ISettingsService _settingsService;
    private readonly IState _state;

    /// <summary>
    /// These stay null until Initialize runs, which sets only the queue matching the station type.
    /// A Get method called before Initialize fails on the null settings.
    /// </summary>
    private Settings.Site.Station _stationSettings = null!;
    private IExpoQueue _expoQueue = null!;
    private IFulfillmentQueue _fulfillmentQueue = null!;
    private IMakeQueue _makeQueue = null!;

    #endregion Fields

    #region Events

    /// <summary>
    /// Changed is a settable delegate rather than an event, so assigning it replaces any earlier
    /// handler. It carries no data, so a listener must call the Get methods again to see new
    /// counts.
    /// </summary>
    public Action? Changed { get; set; }

    #endregion Events

    #region Constructors

    public QueueCountProvider(
            ISettingsService settingsService,
            IState state)
    {
        _settingsService = settingsService;
        _state = state;
    }

    #endregion Constructors

    #region Methods

    public void Initialize(int station)
    {
        _stationSettings = _settingsService.GetStation(station);

        // A station type outside these three subscribes to nothing, and every count method then
        // returns 0.
        switch (_stationSettings.Type)
        {
            case StationType.Make:
                _makeQueue = _state.GetMakeQueue(station, true)!;
                _makeQueue.ItemStatusChanged += MakeQueueItemStatusChanged;
                _makeQueue.QueueChanged += MakeQueueChanged;
                break;

            case StationType.Expo:
                _expoQueue = _state.GetExpoQueue(station, true)!;
                _expoQueue.OrderStatusChanged += ExpoQueueOrderStatusChanged;
                _expoQueue.QueueChanged += ExpoQueueChanged;
                break;

            case StationType.Fulfillment:
                _fulfillmentQueue = _state.GetFulfillmentQueue(station, true)!;
                _fulfillmentQueue.OrderStatusChanged += FulfillmentQueueOrderStatusChanged;
                _fulfillmentQueue.QueueChanged += FulfillmentQueueChanged;
                break;
        }
    }

    public void Dispose()
    {
        // Each queue is checked for null because only the one set by Initialize has handlers
        // attached; Dispose before Initialize does nothing.
        if (_makeQueue is not null)
        {
            _makeQueue.ItemStatusChanged -= MakeQueueItemStatusChanged;
            _makeQueue.QueueChanged -= MakeQueueChanged;
        }

        if (_expoQueue is not null)
        {
            _expoQueue.OrderStatusChanged -= ExpoQueueOrderStatusChanged;
            _expoQueue.QueueChanged -= ExpoQueueChanged;
        }

        if (_fulfillmentQueue is not null)
        {
            _fulfillmentQueue.OrderStatusChanged -= FulfillmentQueueOrderStatusChanged;
            _fulfillmentQueue.QueueChanged -= FulfillmentQueueChanged;
        }
    }

    private void MakeQueueChanged(CollectionChangeType change, IMakeItem item)
        => Changed?.Invoke();

    private void MakeQueueItemStatusChanged(IMakeItem item, Status status)
        => Changed?.Invoke();

    private void ExpoQueueChanged(CollectionChangeType change, IExpoOrder order)
        => Changed?.Invoke();

    private void ExpoQueueOrderStatusChanged(IExpoOrder order, Status status)
        => Changed?.Invoke();

    private void FulfillmentQueueChanged(CollectionChangeType change, IFulfillmentOrder order)
        => Changed?.Invoke();

    private void FulfillmentQueueOrderStatusChanged(IFulfillmentOrder order)
        => Changed?.Invoke();

    public int GetBacklog()
    {
        // Backlog example for an expo station: order A unreleased and active, order B released and
        // order C canceled give 1. Make stations read the queue's own BacklogCount instead.
        return _stationSettings.Type switch
        {
            StationType.Expo => _expoQueue.GetOrders()
                .Count(i => !i.IsReleased && !i.IsCanceled),

            StationType.Fulfillment => _fulfillmentQueue.GetOrders()
                .Count(i => !i.Order.IsReleased && !i.IsCanceled),

            StationType.Make => _makeQueue.BacklogCount,

            _ => 0
        };
    }

    public int GetInProgress()
    {
        // For fulfillment, in progress means made but not yet fulfilled, so it depends on those
        // two flags rather than on Status.
        return _stationSettings.Type switch
        {
            StationType.Expo => _expoQueue.GetOrders()
                .Count(i => i.Status == Status.InProgress),

            StationType.Fulfillment => _fulfillmentQueue.GetOrders()
                .Count(i => !i.IsFulfilled && i.IsMade),

            StationType.Make => _makeQueue.InProgressCount,

            _ => 0
        };
    }

    public int GetFinished()
    {
        // Fulfillment counts fulfilled orders whether or not they are released, while expo counts
        // orders whose status is Finished.
        return _stationSettings.Type switch
        {
            StationType.Expo => _expoQueue.GetOrders()
                .Count(i => i.Status == Status.Finished),

            StationType.Fulfillment => _fulfillmentQueue.GetOrders()
                .Count(i => i.IsFulfilled),

            StationType.Make => _makeQueue.FinishedCount,

            _ => 0
        };
    }

    #endregion Methods
}
