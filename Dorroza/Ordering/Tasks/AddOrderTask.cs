/*
 * Accepts one new order and stores it either as an advance order or as a live order in state.
 * ExecuteAsync uses IsAdvanceOrder to choose the path, and a flag decides whether a failure is
 * wrapped as an acceptance failure or rethrown as it is. For every source other than the local
 * API, a live order is first saved to the repository, then added to state. That saved copy is
 * deleted afterwards whether or not the add succeeded. Server API requests for an id that already
 * exists are ignored, and two special source id values raise test failures.
 */
using Dorroza.Api.Order;
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.Ordering.Api;
using Dorroza.Ordering.Persistence;
using Dorroza.Settings;
using Dorroza.State;
using Dorroza.State.Services;
using Dorroza.Test;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Dorroza.Ordering.Tasks;

internal class AddOrderTask : IAddOrderTask
{
    private readonly IAdvanceOrderService _advanceOrderService;
    private readonly IAdvanceOrderTranslator _advanceOrderTranslator;
    private readonly IApiOrderTranslator _apiOrderTranslator;
    private readonly Guid? _application;
    private readonly bool _asyncReceipt;
    private readonly Guid? _id;
    private readonly ILogger _logger;
    private readonly NewOrderInternal _order;
    private readonly IOrderingRepository _repository;
    private readonly ISettingsService _settingsService;
    private readonly OrderSource _source;
    private readonly IState _state;
    private readonly IStateService _stateService;
    /// <summary>
    /// When true, an exception is wrapped in OrderAcceptanceFailedException; when false, it is
    /// rethrown unchanged. It starts true and is changed only on the live-order path.
    /// </summary>
    private bool _throwFailedOrderAcceptance;
    private readonly ITimeProvider _timeProvider;

    public AddOrderTask(NewOrderInternal order, Guid? id, Guid application, OrderSource source, IOrderingRepository repository, IStateService stateService, IAdvanceOrderService advanceOrderService, IApiOrderTranslator apiOrderTranslator, IAdvanceOrderTranslator advanceOrderTranslator, IState state, ISettingsService settingsService, ITimeProvider timeProvider, ILogger logger)
    {
        _advanceOrderService = advanceOrderService;
        _advanceOrderTranslator = advanceOrderTranslator;
        _apiOrderTranslator = apiOrderTranslator;
        _application = application;
        // Receipt is asynchronous for every source except the local API.
        _asyncReceipt = source != OrderSource.LocalApi;
        _id = id;
        _logger = logger;
        _order = order;
        _repository = repository;
        _settingsService = settingsService;
        _source = source;
        _state = state;
        _stateService = stateService;
        _throwFailedOrderAcceptance = true;
        _timeProvider = timeProvider;
    }

    public async Task<Guid> ExecuteAsync()
    {
        // A caller-supplied id is kept, and that id is what the duplicate checks compare against;
        // otherwise a new id is generated.
        var id = _id ?? Guid.NewGuid();

        _logger.LogInformation("Received order {Name} with id {Id} and {ItemCount} items.",
            _order.Name, id, _order.Items.Count);

        try
        {
            if (IsAdvanceOrder())
            {
                await AddAdvanceOrderAsync(id);
                return id;
            }

            await AddNowOrderAsync(id);
        }
        catch (Exception e)
        {
            if (_throwFailedOrderAcceptance)
            {
                throw new OrderAcceptanceFailedException("Order acceptance failed.", e);
            }

            throw;
        }
        
        return id;
    }

    private async Task AddAdvanceOrderAsync(Guid id)
    {
        // Only server API requests are treated as duplicates; other sources with an existing id go
        // on to add the order again.
        if (_source == OrderSource.ServerApi && _advanceOrderService.GetOrder(id) != null)
        {
            _logger.LogInformation("Advance order {Order} already exists. Ignoring server request to add.", id);
            return;
        }

        if (_order.SourceId == "Test-Translation-Fail")
        {
            throw new TestException("Order translation test failure.");
        }
        
        // The advance order is stamped with the current local time.
        var order = _advanceOrderTranslator.ToLocal(_order, id, _application!.Value, _timeProvider.GetLocalNow());

        if (_order.SourceId == "Test-Add-Fail")
        {
            throw new TestException("Order add test failure.");
        }
        
        await _advanceOrderService.AddOrderAsync(order);
    }

    private async Task AddNowOrderAsync(Guid id)
    {
        if (_source == OrderSource.ServerApi && _state.GetOrder(id) != null)
        {
            _logger.LogInformation("Order {Order} already exists. Ignoring server request to add.", id);
            return;
        }
        
        if (_order.SourceId == "Test-Translation-Fail")
        {
            throw new TestException("Order translation test failure.");
        }

        var order = _apiOrderTranslator.ToState(_order, id, _application!.Value);

        // For the local API this clears the flag, so any later failure is rethrown unwrapped. For
        // other sources the flag stays true until the order has been persisted.
        _throwFailedOrderAcceptance = _asyncReceipt;

        if (_asyncReceipt)
        {
            var persistentOrder = _apiOrderTranslator.ToPersistence(order);
            await _repository.AddOrderAsync(persistentOrder);
            // Once the order is persisted, a failure while adding it to state is rethrown as it
            // is, not reported as an acceptance failure.
            _throwFailedOrderAcceptance = false;
        }

        try
        {
            if (_order.SourceId == "Test-Add-Fail")
            {
                // The test hook sets the flag back to true for asynchronous sources, so this
                // simulated failure is reported as an acceptance failure even though the order was
                // already persisted.
                _throwFailedOrderAcceptance = _asyncReceipt;
                throw new TestException("Order add test failure.");
            }
            
            await _stateService.AddOrderAsync(order);
        }
        finally
        {
            // The persisted copy is removed whether the state add succeeds or throws.
            if (_asyncReceipt)
            {
                await _repository.DeleteOrderAsync(id);
            }
        }
    }

    private bool IsAdvanceOrder()
    {
        // An order without a requested time, with no threshold setting, or whose threshold number
        // is not configured is handled as a live order.
        if (!_order.RequestedTime.HasValue) return false;
        
        var systemSettings = _settingsService.GetSystemSettings();

        if (!systemSettings.AdvanceOrderThreshold.HasValue) return false;

        var advanceOrderThreshold = _settingsService.GetThreshold(systemSettings.AdvanceOrderThreshold.Value);

        if (advanceOrderThreshold == null) return false;

        // The comparison is strict. With a 30 minute threshold, an order requested 45 minutes from
        // now is an advance order, while one requested exactly 30 minutes ahead goes into live
        // state.
        return _order.RequestedTime.Value - _timeProvider.GetLocalNow() > advanceOrderThreshold.Value;
    }
}
