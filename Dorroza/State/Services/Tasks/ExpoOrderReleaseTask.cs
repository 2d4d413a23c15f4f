/*
 * Releases an expo order. Validate looks the order up in the station's expo queue. It then rejects
 * an order that is already released with its own exception type, and rejects any order not in
 * Pending status with StateException. Mapping copies the manual and expo-only flags along with the
 * identifiers.
 */
using System;
using Dorroza.State.Commands;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that handles release of Expo Orders.
/// </summary>
internal class ExpoOrderReleaseTask : Task<ReleaseExpoOrder, ExpoOrderReleaseCommand>
{
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public ExpoOrderReleaseTask(ReleaseExpoOrder model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
        _validationHelper = serviceProvider.GetRequiredService<IValidationHelper>();
    }

    protected override void MapModelToCommand()
    {
        // Both flags are passed through unchanged; this task does not act on them itself.
        Command.ExpoOnlyItemsOnly = Model.ExpoOnlyItemsOnly;
        Command.ExpoOrder = Model.Id;
        Command.Manual = Model.Manual;
        Command.Order = Model.Order;
        Command.Station = Model.Station;
    }

    protected override void Validate()
    {
        base.Validate();

        var expoOrder = _validationHelper.GetValidExpoOrder(Model.Station, Model.Id, _state);

        if (expoOrder.IsReleased)
        {
            // A separate exception type lets callers tell a repeated release apart from other
            // state failures.
            throw new AlreadyReleasedException(Model.Id);
        }

        // Only pending expo orders can be released, which is checked after the already-released
        // case.
        if (expoOrder.Status != Status.Pending)
        {
            throw new StateException($"Cannot release Expo Order {Model.Id} that is on state {expoOrder.Status}.");
        }
    }
}
