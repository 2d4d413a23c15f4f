/*
 * Validates recalling a finished make item whose order is still open, then builds a recall command
 * with the item, the station and the order. The item found in Validate is kept in _item so
 * MapModelToCommand can copy its order.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;
internal class MakeItemRecallTask : Task<RecallItem, MakeItemRecallCommand>
{
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;
    private IMakeItem? _item;

    public MakeItemRecallTask(RecallItem model, IServiceProvider serviceProvider, ILogger logger) : base (model, serviceProvider, logger)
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

        if (!makeItem.IsFinished)
            throw new StateException($"Make Item {Model.Item} is not finished.");

        // The order is looked up separately because the item only holds its number. A missing
        // order or a finished order each stops the recall.
        var order = _state.GetOrder(makeItem.Order);

        if (order == null)
            throw new StateException($"Order {makeItem.Order} not found.");

        if (order.IsFinished)
            throw new StateException($"Order {makeItem.Order} is finished.");

        _item = makeItem;
    }
}
