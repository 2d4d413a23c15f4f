/*
 * Prints an expo order at its station. The print is first recorded through the state service,
 * using the expo order's id, its order's id and its station. A document is then generated from
 * every item of the order and routed to the printer.
 */
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.Extensions.Logging;

namespace Dorroza.Printing.Documents;

internal class ExpoOrderPrinter : DocumentPrinter, IExpoOrderPrinter
{
    private readonly IStateService _stateService;

    public ExpoOrderPrinter(IStateService stateService, IServiceProvider serviceProvider, ILogger<ExpoOrderPrinter> logger) : base(serviceProvider, logger)
    {
        _stateService = stateService;
    }

    public async Task PrintAsync(IExpoOrder expoOrder)
    {
        var printExpoOrder = new State.Services.ExpoOrder() { Id = expoOrder.Id, Order = expoOrder.Order.Id, Station = expoOrder.Station };
        // Recording happens before generation, so the print is recorded even when no document can
        // be produced.
        await _stateService.PrintExpoOrderAsync(printExpoOrder);

        var document = GenerateDocument(expoOrder);
        if (document != null)
            await PrintAsync(document, expoOrder.Station);
    }

    private Document? GenerateDocument(IExpoOrder expoOrder)
    {
        return GenerateDocument(expoOrder.Order.Items, expoOrder.Order, expoOrder.Station, expoOrder.PrintCount);
    }
}
