/*
 * Cancels an order by id, looking in live state first and then in advance orders. It returns
 * whether the cancellation went through, and logs the requesting application on success. When the
 * id is in neither place it logs an error and returns false.
 */
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.State;
using Dorroza.State.AdvanceOrders;
using Dorroza.State.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Dorroza.Ordering.Tasks;

internal class CancelOrderTask : ICancelOrderTask
{
    private readonly IAdvanceOrderService _advanceOrderService;
    private readonly Guid _application;
    private readonly ILogger _logger;
    private readonly Guid _order;
    private readonly IState _state;
    private readonly IStateService _stateService;

    public CancelOrderTask(Guid order, Guid application, IState state, IStateService stateService, IAdvanceOrderService advanceOrderService, ILogger logger)
    {
        _advanceOrderService = advanceOrderService;
        _application = application;
        _logger = logger;
        _order = order;
        _state = state;
        _stateService = stateService;
    }

    public async Task<bool> ExecuteAsync()
    {
        var canceled = false;
        
        var order = _state.GetOrder(_order);
        // An order in live state is never looked for among advance orders, even if an advance
        // order with the same id also exists.
        if (order != null)
        {
            canceled = await CancelStateOrderAsync(order);
        }
        else
        {
            var advanceOrder = _advanceOrderService.GetOrder(_order);
            if (advanceOrder != null)
            {
                canceled = await CancelAdvanceOrderAsync(advanceOrder);
            }
            else
            {
                _logger.LogError("Unable to process order cancellation due to Order {Order} not found.", _order);
                return false;
            }
        }

        if (canceled)
        {
            _logger.LogInformation("Order {Order} cancelled successfully by application {Application}.", _order, _application);
        }

        return canceled;
    }

    private async Task<bool> CancelAdvanceOrderAsync(AdvanceOrder advanceOrder)
    {
        // An advance order that is already canceled counts as success. A live order that is
        // already canceled returns false instead.
        if (advanceOrder.Status == AdvanceOrderStatus.Canceled) return true;
        // A queued advance order is left unchanged and false is returned, with nothing logged.
        if (advanceOrder.Status == AdvanceOrderStatus.Queued) return false;
            
        await _advanceOrderService.CancelOrderAsync(advanceOrder.Id);
        return true;
    }

    private async Task<bool> CancelStateOrderAsync(IOrder order)
    {
        if (order.IsCanceled)
        {
            _logger.LogInformation("Order {Order} is already canceled. Cancellation will not be processed.", _order);
            return false;
        }

        // Finished orders cannot be canceled. This check comes after the canceled check, so an
        // order that is both canceled and finished is logged as canceled.
        if (order.IsFinished)
        {
            _logger.LogInformation("Order {Order} is already finished. Cancellation will not be processed.", _order);
            return false;
        }
        
        // The state service receives only the order id; the requesting application is used only
        // for the success log.
        var task = new CancelOrder
        {
            Order = _order
        };
        
        await _stateService.CancelOrderAsync(task);

        return true;
    }
}
