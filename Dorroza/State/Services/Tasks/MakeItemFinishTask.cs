/*
 * Validates finishing a make item at a station and builds a finish command with the item, the
 * station and the item's order. Validate stores the item it finds in _item, and MapModelToCommand
 * reads it afterwards.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;
internal class MakeItemFinishTask : Task<FinishMakeItem, MakeItemFinishCommand>
{
    /// <summary>
    /// Set only at the end of Validate, and MapModelToCommand relies on it being non-null.
    /// </summary>
    private IMakeItem? _item;
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public MakeItemFinishTask(FinishMakeItem model, IServiceProvider serviceProvider, ILogger logger) : base (model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
        _validationHelper = serviceProvider.GetRequiredService<IValidationHelper>();
    }

    protected override void MapModelToCommand()
    {
        Command.Item = Model.Item;
        Command.Order = _item!.Order;
        Command.Station = Model.Station;
    }

    protected override void Validate()
    {
        base.Validate();

        var makeItem = _validationHelper.GetValidMakeItem(Model.Station, Model.Item, _state);

        if (makeItem.Status == Status.Finished)
            throw new StateException($"Make Item {Model.Item} already finished.");

        // Besides InProgress, any status other than Finished passes when the item is rejected or
        // canceled. For example, a Pending item that is canceled passes, while a Pending item that
        // is neither throws.
        if (makeItem.Status != Status.InProgress && !makeItem.IsRejected && !makeItem.IsCanceled)
            throw new StateException($"Cannot finish Make Item {Model.Item} that is at state {makeItem.Status}.");

        _item = makeItem;
    }
}
