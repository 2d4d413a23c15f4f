/*
 * Validates starting a make item at a station and builds a start command with the item, the
 * station and the item's order. Validate keeps the item in _item for MapModelToCommand.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;
internal class MakeItemStartTask : Task<StartMakeItem, MakeItemStartCommand>
{
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;
    private IMakeItem? _item;

    public MakeItemStartTask(StartMakeItem model, IServiceProvider serviceProvider, ILogger logger) : base (model, serviceProvider, logger)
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

        // A started item is refused unless it is rejected, so a rejected item passes again. An
        // item not yet started passes whatever its status.
        if (makeItem.IsStarted && !makeItem.IsRejected)
            throw new StateException($"Make Item {Model.Item} already started.");

        _item = makeItem;
    }
}
