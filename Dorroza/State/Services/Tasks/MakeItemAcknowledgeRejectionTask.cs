/*
 * Acknowledges a rejected make item. Validate finds the item in the station's make queue, requires
 * it to be rejected, and stores it. The command's order is then taken from that stored item rather
 * than from the model.
 */
using System;
using Dorroza.State.Commands;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task to acknowledge rejection for a make item.
/// </summary>
internal class MakeItemAcknowledgeRejectionTask : Task<AcknowledgeRejectedMakeItem, MakeItemAcknowledgeRejectionCommand>
{
    /// <summary>
    /// Set only by Validate; MapModelToCommand reads it with the null-forgiving operator, so it
    /// depends on Validate running first.
    /// </summary>
    private IMakeItem? _item;
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public MakeItemAcknowledgeRejectionTask(AcknowledgeRejectedMakeItem model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
        _validationHelper = serviceProvider.GetRequiredService<IValidationHelper>();
    }

    protected override void MapModelToCommand()
    {
        Command.Item = Model.Item;
        // The order comes from the make item found in state, since the mapping reads no order
        // value from the model.
        Command.Order = _item!.Order;
        Command.Station = Model.Station;
    }

    protected override void Validate()
    {
        base.Validate();

        var item = _validationHelper.GetValidMakeItem(Model.Station, Model.Item, _state);

        // Items that are not rejected have nothing to acknowledge and are refused with
        // StateException.
        if (!item.IsRejected)
        {
            throw new StateException($"Cannot acknowledge rejected Make Item {Model.Item} that is not Rejected.");
        }

        _item = item;
    }
}
