/*
 * Prints a single make item at its station. The print is first recorded through the state service.
 * The item's order is then looked up in the in-memory state, and a document is generated
 * containing just that item and routed to the station's printer.
 */
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.Extensions.Logging;

namespace Dorroza.Printing.Documents;

internal class MakeItemPrinter : DocumentPrinter, IMakeItemPrinter
{
    private readonly IState _state;
    private readonly IStateService _stateService;

    public MakeItemPrinter(IServiceProvider serviceProvider, IState state, IStateService stateService, ILogger<MakeItemPrinter> logger) : base(serviceProvider, logger)
    {
        _state = state;
        _stateService = stateService;
    }

    public async Task PrintAsync(IMakeItem makeItem)
    {
        var printMakeItem = new PrintMakeItem() { Station = makeItem.Station, Item = makeItem.Id };
        // Recording comes first, so the print is recorded even if the order lookup or document
        // generation fails.
        await _stateService.PrintMakeItemAsync(printMakeItem);

        var document = GenerateDocument(makeItem);
        if (document != null)
            await PrintAsync(document, makeItem.Station);
    }

    private Document? GenerateDocument(IMakeItem makeItem)
    {
        var order = _state.GetOrder(makeItem.Order);
        if (order == null)
        {
            // Without the order there is nothing to build the header from, so no document is
            // produced.
            Logger.LogError("Order {Order} not found in state.", makeItem.Order);
            return null;
        }

        return GenerateDocument([makeItem], order, makeItem.Station, makeItem.PrintCount);
    }
}
