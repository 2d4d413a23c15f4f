/*
 * Builds an order update command with the application, order and table from the request, after
 * refusing any order that has a finished time.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;
internal class OrderUpdateTask : Task<UpdateOrder, OrderUpdateCommand>
{
    private readonly IState _state;

    public OrderUpdateTask(UpdateOrder model, IServiceProvider serviceProvider, ILogger logger) : base (model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
    }

    protected override void MapModelToCommand()
    {
        Command.Application = Model.Application;
        Command.Order = Model.Order;
        Command.Table = Model.Table;
    }

    protected override void Validate()
    {
        base.Validate();

        // The order is read straight from state rather than through the validation helper.
        // Finished is judged by FinishedTime being set.
        var order = _state.GetOrder(Model.Order)!;
        if (order.FinishedTime != null)
            throw new StateException("Cannot update a finished order.");
    }
}
