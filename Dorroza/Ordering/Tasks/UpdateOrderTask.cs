/*
 * Changes the table of a live order. It looks the order up in state and logs an error without
 * throwing when the order is missing or already finished. Otherwise it sends an UpdateOrder task
 * to the state service. Advance orders are not searched, so an id that exists only there is
 * reported as not found.
 */
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Dorroza.Ordering.Tasks;

internal class UpdateOrderTask : IUpdateOrderTask
{
    private readonly Guid _application;
    private readonly ILogger _logger;
    private readonly Guid _order;
    private readonly IState _state;
    private readonly IStateService _stateService;
    private readonly Dorroza.Api.Order.UpdateOrder _update;

    public UpdateOrderTask(Guid order, Dorroza.Api.Order.UpdateOrder update, Guid application, IState state, IStateService stateService, ILogger logger)
    {
        _application = application;
        _logger = logger;
        _order = order;
        _state = state;
        _stateService = stateService;
        _update = update;
    }

    public async Task ExecuteAsync()
    {
        var order = _state.GetOrder(_order);
        if (order == null)
        {
            _logger.LogError("Unable to process order update due to Order {Order} not found.", _order);
            return;
        }

        // A finished order is recognized by having a finished time.
        if (order.FinishedTime != null)
        {
            _logger.LogError("Unable to process order update due to Order {Order} already finished.", _order);
            return;
        }

        // Only the table is taken from the requested update, along with the application making the
        // change.
        var task = new UpdateOrder
        {
            Application = _application,
            Order = _order,
            Table = _update.Table
        };

        await _stateService.UpdateOrderAsync(task);
    }
}
