/*
 * Validates that an order can be canceled and builds a cancel command holding only the order
 * number.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;
internal class OrderCancelTask : Task<CancelOrder, OrderCancelCommand>
{
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public OrderCancelTask(CancelOrder model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
        _validationHelper = serviceProvider.GetRequiredService<IValidationHelper>();
    }

    protected override void MapModelToCommand()
    {
        // Only the number is copied; the order looked up in Validate is not kept.
        Command.Order = Model.Order;
    }

    protected override void Validate()
    {
        base.Validate();

        // The canceled check runs first, so an order that is both canceled and finished reports as
        // already canceled. Any other finished order is refused.
        var order = _validationHelper.GetValidOrder(Model.Order, _state);

        if (order.IsCanceled)
            throw new StateException($"Order {Model.Order} is already canceled.");

        if (order.IsFinished)
            throw new StateException($"Cannot cancel Order {Model.Order} that is finished.");
    }
}
