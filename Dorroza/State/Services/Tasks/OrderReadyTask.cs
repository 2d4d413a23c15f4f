/*
 * Marks an order ready. After attribute validation it looks the order up by the model's Id and
 * refuses one that is already ready, then copies that Id into the command.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;
internal class OrderReadyTask : Task<Order, OrderReadyCommand>
{
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public OrderReadyTask(Order model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
        _validationHelper = serviceProvider.GetRequiredService<IValidationHelper>();
    }

    protected override void MapModelToCommand()
    {
        // The command takes the Order model's Id as its order number.
        Command.Order = Model.Id;
    }

    protected override void Validate()
    {
        base.Validate();

        var order = _validationHelper.GetValidOrder(Model.Id, _state);

        if (order.IsReady)
            throw new StateException($"Order {Model.Id} already ready.");
    }
}
