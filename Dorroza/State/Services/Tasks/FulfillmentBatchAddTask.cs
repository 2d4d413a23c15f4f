/*
 * Adds expo items to a fulfillment batch. A model with an Id targets that batch, which must
 * already exist, and a model without one gets a new Guid. Validate checks the expo order, the
 * optional batch and every listed item against the station's expo queue before mapping runs.
 */
using System;
using Dorroza.State.Commands;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that handles addition of Fulfillment Batches.
/// </summary>
internal class FulfillmentBatchAddTask : Task<AddFulfillmentBatch, FulfillmentBatchAddCommand>
{
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public FulfillmentBatchAddTask(AddFulfillmentBatch model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
        _validationHelper = serviceProvider.GetRequiredService<IValidationHelper>();
    }

    protected override void MapModelToCommand()
    {
        Command.ExpoOrder = Model.ExpoOrder;
        Command.Items = Model.Items;
        // With no Id supplied, a new Guid is used. Validate skipped the batch lookup in that case,
        // so the command names a batch not yet in state.
        Command.Id = Model.Id ?? Guid.NewGuid();
        Command.Order = Model.Order;
        Command.Station = Model.Station;
    }

    protected override void Validate()
    {
        base.Validate();

        _validationHelper.GetValidExpoOrder(Model.Station, Model.ExpoOrder, _state);

        // The existing batch is checked only when an Id was given; the lookup throws
        // StateException if it is missing.
        if (Model.Id.HasValue)
        {
            _validationHelper.GetValidFulfillmentBatch(Model.Station, Model.ExpoOrder, Model.Id.Value, _state);
        }

        // Each item must belong to the same expo order. The first missing one throws, and an empty
        // list passes.
        foreach (var id in Model.Items)
        {
            _validationHelper.GetValidExpoItem(Model.Station, Model.ExpoOrder, id, _state);
        }
    }
}
