/*
 * Copies an order number and its timing into a command; with no Validate override, only the
 * model's data annotations are checked before reporting.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

internal class OrderTimingSetTask : Task<OrderTimingSet, OrderTimingSetCommand>
{
    public OrderTimingSetTask(OrderTimingSet model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
    }

    protected override void MapModelToCommand()
    {
        Command.Order = Model.Order;
        Command.Timing = Model.Timing;
    }
}
