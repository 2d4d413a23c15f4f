/*
 * Removes expo items from an existing fulfillment batch. Validate requires the expo order, the
 * batch and every listed item to exist in the station's expo queue. Mapping then copies the
 * model's identifiers and item list unchanged.
 */
using System;
using Dorroza.State.Commands;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that handles removal of Fulfillment Batches.
/// </summary>
internal class FulfillmentBatchRemoveTask : Task<RemoveFulfillmentBatch, FulfillmentBatchRemoveCommand>
{
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public FulfillmentBatchRemoveTask(RemoveFulfillmentBatch model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
        _validationHelper = serviceProvider.GetRequiredService<IValidationHelper>();
    }

    protected override void MapModelToCommand()
    {
        Command.ExpoOrder = Model.ExpoOrder;
        Command.Items = Model.Items;
        Command.Id = Model.Id;
        Command.Order = Model.Order;
        Command.Station = Model.Station;
    }

    protected override void Validate()
    {
        base.Validate();

        _validationHelper.GetValidExpoOrder(Model.Station, Model.ExpoOrder, _state);
        // The batch Id is used directly here with no HasValue check, so the batch must already
        // exist, unlike the add task.
        _validationHelper.GetValidFulfillmentBatch(Model.Station, Model.ExpoOrder, Model.Id, _state);

        // Items are looked up only in the expo order, not in the batch itself. An empty list
        // passes.
        foreach (var id in Model.Items)
        {
            _validationHelper.GetValidExpoItem(Model.Station, Model.ExpoOrder, id, _state);
        }
    }
}
