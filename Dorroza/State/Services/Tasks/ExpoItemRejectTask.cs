/*
 * Turns an expo item rejection into a command carrying the reason. Validate requires the item to
 * exist in the station's expo queue and blocks rejection while its make status is in progress.
 * Mapping copies the model's fields without using the looked-up item.
 */
using System;
using Dorroza.State.Commands;
using Dorroza.State.Services.Validation;
using Dorroza.State.Timing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that handles rejection of Expo Items.
/// </summary>
internal class ExpoItemRejectTask : Task<ExpoItemReject, ExpoItemRejectCommand>
{
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public ExpoItemRejectTask(ExpoItemReject model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
        _validationHelper = serviceProvider.GetRequiredService<IValidationHelper>();
    }

    protected override void MapModelToCommand()
    {
        Command.ExpoOrder = Model.ExpoOrder;
        Command.Item = Model.Item;
        Command.Order = Model.Order;
        Command.Reason = Model.Reason;
        Command.Station = Model.Station;
    }

    protected override void Validate()
    {
        base.Validate();

        // Throws StateException if the expo queue, the expo order or the item is missing; the
        // returned item is used only for the status check.
        var item = _validationHelper.GetValidExpoItem(Model.Station, Model.ExpoOrder, Model.Item, _state);

        // Only InProgress is blocked; any other make status, finished included, may be rejected.
        if (item.MakeStatus == Status.InProgress)
        {
            throw new StateException($"Cannot reject Expo Item {Model.Item}. Item is in make status {Status.InProgress}.");
        }
    }
}
