/*
 * Builds a print command for a make item at a station after confirming through the validation
 * helper that the item exists there. No status is checked, so an item in any state passes.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;
internal class MakeItemPrintTask : Task<PrintMakeItem, MakeItemPrintCommand>
{
    private IMakeItem? _item;
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public MakeItemPrintTask(PrintMakeItem model, IServiceProvider serviceProvider, ILogger logger) : base (model, serviceProvider, logger)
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
        // The item is resolved before the base attribute validation runs, and its order is kept
        // for MapModelToCommand.
        _item = _validationHelper.GetValidMakeItem(Model.Station, Model.Item, _state);

        base.Validate();
    }
}
