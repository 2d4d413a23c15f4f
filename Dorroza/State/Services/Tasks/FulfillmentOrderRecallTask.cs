/*
 * Recalls a fulfillment order, which is allowed only when the order exists in the station's
 * fulfillment queue and is already fulfilled. This is the converse of the fulfill check. Mapping
 * copies the Id, order and station.
 */
using System;
using Dorroza.State.Commands;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that handles recall of Fulfillment Orders.
/// </summary>
internal class FulfillmentOrderRecallTask : Task<FulfillmentOrder, FulfillmentOrderRecallCommand>
{
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public FulfillmentOrderRecallTask(FulfillmentOrder model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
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

        // Throws StateException when the station's fulfillment queue or the order is missing.
        var fulfillmentOrder = _validationHelper.GetValidFulfillmentOrder(Model.Station, Model.Id, _state);

        // An order that is not yet fulfilled has nothing to recall, so the task stops here.
        if (!fulfillmentOrder.IsFulfilled)
        {
            throw new StateException($"Order {Model.Order} not fulfilled.");
        }
    }
}
