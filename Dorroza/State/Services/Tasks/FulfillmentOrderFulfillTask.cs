/*
 * Marks a fulfillment order as fulfilled. Validate requires the order to exist in the station's
 * fulfillment queue and not to be fulfilled already. Mapping sends the model's Id as
 * FulfillmentOrder together with the order and station.
 */
using System;
using Dorroza.State.Commands;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that handles fulfillment of Fulfillment Orders.
/// </summary>
internal class FulfillmentOrderFulfillTask : Task<FulfillmentOrder, FulfillmentOrderFulfillCommand>
{
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public FulfillmentOrderFulfillTask(FulfillmentOrder model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
        _validationHelper = serviceProvider.GetRequiredService<IValidationHelper>();
    }

    protected override void MapModelToCommand()
    {
        Command.FulfillmentOrder = Model.Id;
        Command.Order = Model.Order;
        Command.Station = Model.Station;
    }

    protected override void Validate()
    {
        base.Validate();

        // Looked up by the model's Id; throws StateException when the queue or the order is
        // missing.
        var fulfillmentOrder = _validationHelper.GetValidFulfillmentOrder(Model.Station, Model.Id, _state);

        if (fulfillmentOrder.IsFulfilled)
        {
            // The message reports Model.Order, although the lookup above used Model.Id.
            throw new StateException($"Order {Model.Order} already fulfilled.");
        }
    }
}
