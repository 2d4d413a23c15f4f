/*
 * Validates releasing a pending make item at a station. It builds a release command that carries
 * the request's AutoStartItem and Manual flags plus the item's order, which Validate stores in
 * _item.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;
internal class MakeItemReleaseTask : Task<ReleaseMakeItem, MakeItemReleaseCommand>
{
    private IMakeItem? _item;
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public MakeItemReleaseTask(ReleaseMakeItem model, IServiceProvider serviceProvider, ILogger logger) : base (model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
        _validationHelper = serviceProvider.GetRequiredService<IValidationHelper>();
    }

    protected override void MapModelToCommand()
    {
        Command.Item = Model.Item;
        Command.Order = _item!.Order;
        Command.AutoStartItem = Model.AutoStartItem;
        Command.Manual = Model.Manual;
        Command.Station = Model.Station;
    }

    protected override void Validate()
    {
        base.Validate();

        var makeItem = _validationHelper.GetValidMakeItem(Model.Station, Model.Item, _state);

        // Release is checked before Status, so a released item always yields
        // AlreadyReleasedException. Any other item not in Pending gets the generic StateException.
        if (makeItem.IsReleased)
            throw new AlreadyReleasedException(Model.Item);

        if (makeItem.Status != Status.Pending)
            throw new StateException($"Cannot release Make Item {Model.Item} that is on state {makeItem.Status}.");

        _item = makeItem;
    }
}
