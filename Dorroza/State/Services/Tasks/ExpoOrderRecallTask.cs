/*
 * Recalls an expo order, which is accepted only when the order exists in the station's expo queue
 * and is already finished. This is the converse of the finish check. Mapping copies the model's
 * Id, order and station.
 */
using System;
using Dorroza.State.Commands;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that handles recall of Expo Orders.
/// </summary>
internal class ExpoOrderRecallTask : Task<ExpoOrder, ExpoOrderRecallCommand>
{
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public ExpoOrderRecallTask(ExpoOrder model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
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

        var expoOrder = _validationHelper.GetValidExpoOrder(Model.Station, Model.Id, _state);

        // An unfinished expo order cannot be recalled; a missing one has already thrown in the
        // lookup above.
        if (!expoOrder.IsFinished)
        {
            throw new StateException($"Expo Order {Model.Id} is not finished.");
        }
    }
}
