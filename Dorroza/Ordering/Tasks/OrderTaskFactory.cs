/*
 * Builds a fresh add, cancel or update task for each request. Each task gets the arguments of that
 * call plus the shared services the factory holds. Every task receives the factory's logger, so
 * all task messages share one logging category.
 */
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.Ordering.Api;
using Dorroza.Ordering.Persistence;
using Dorroza.Settings;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.Extensions.Logging;
using System;

namespace Dorroza.Ordering.Tasks;

internal class OrderTaskFactory : IOrderTaskFactory
{
    private readonly IAdvanceOrderService _advanceOrderService;
    private readonly IAdvanceOrderTranslator _advanceOrderTranslator;
    private readonly IApiOrderTranslator _apiOrderTranslator;
    private readonly ILogger _logger;
    private readonly IOrderingRepository _repository;
    private readonly ISettingsService _settingsService;
    private readonly IState _state;
    private readonly IStateService _stateService;
    private readonly ITimeProvider _timeProvider;

    /// <summary>
    /// The logger is typed for OrderingService, so messages from every task appear under that
    /// category.
    /// </summary>
    public OrderTaskFactory(IStateService stateService, IState state, IAdvanceOrderService advanceOrderService, IOrderingRepository repository, IApiOrderTranslator apiOrderTranslator, IAdvanceOrderTranslator advanceOrderTranslator, ISettingsService settingsService, ITimeProvider timeProvider, ILogger<OrderingService> logger)
    {
        _advanceOrderService = advanceOrderService;
        _advanceOrderTranslator = advanceOrderTranslator;
        _apiOrderTranslator = apiOrderTranslator;
        _logger = logger;
        _repository = repository;
        _settingsService = settingsService;
        _state = state;
        _stateService = stateService;
        _timeProvider = timeProvider;
    }

    public IAddOrderTask CreateAdd(Dorroza.Api.Order.NewOrderInternal order, Guid? id, Guid application, OrderSource source)
    {
        // AddOrderTask keeps per-run state in its acceptance flag, so every request gets a new
        // instance instead of a shared one.
        return new AddOrderTask(order, id, application, source, _repository, _stateService, _advanceOrderService, _apiOrderTranslator, _advanceOrderTranslator, _state, _settingsService, _timeProvider, _logger);
    }

    public ICancelOrderTask CreateCancel(Guid order, Guid application)
    {
        // Cancellation needs only state and advance order access, not the repository, translators,
        // settings or time.
        return new CancelOrderTask(order, application, _state, _stateService, _advanceOrderService, _logger);
    }

    public IUpdateOrderTask CreateUpdate(Guid order, Dorroza.Api.Order.UpdateOrder update, Guid application)
    {
        // Update tasks receive only live state, so they cannot act on advance orders.
        return new UpdateOrderTask(order, update, application, _state, _stateService, _logger);
    }
}
