/*
 * Finishes an expo order. Validate requires the order to exist in the station's expo queue and not
 * to be finished already. Mapping passes the model's Id as the expo order, along with the order
 * and station.
 */
using System;
using Dorroza.State.Commands;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that handles finish of Expo Orders.
/// </summary>
internal class ExpoOrderFinishTask : Task<ExpoOrder, ExpoOrderFinishCommand>
{
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public ExpoOrderFinishTask(ExpoOrder model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
        _validationHelper = serviceProvider.GetRequiredService<IValidationHelper>();
    }

    protected override void MapModelToCommand()
    {
        Command.ExpoOrder = Model.Id;
        Command.Order = Model.Order;
        Command.Station = Model.Station;
    }

    protected override void Validate()
    {
        base.Validate();

        // Throws StateException when the station has no expo queue or the queue lacks this expo
        // order.
        var expoOrder = _validationHelper.GetValidExpoOrder(Model.Station, Model.Id, _state);

        // A second finish of the same expo order fails here with StateException instead of
        // producing a command.
        if (expoOrder.IsFinished)
        {
            throw new StateException($"Expo Order {Model.Id} already finished.");
        }
    }
}
