/*
 * Base class for station printers that turns order items into a printable document and routes it
 * to the printer assigned to a station. Its services are resolved from the provider once, at
 * construction. Subclasses first call GenerateDocument, which finds the station's printer, takes
 * the station's parsed template from the cache, translates the order and items, and runs a
 * generator. They then pass the result to PrintAsync. A null document means printing for that
 * station is not possible and should be skipped.
 */
using Dorroza.Printing.Documents.Generation;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.Printing.Documents;

internal abstract class DocumentPrinter
{
    private readonly IDocumentGeneratorFactory _documentGeneratorFactory;
    private readonly ILogger _logger;
    private readonly Printing.IPrintingService _printingService;
    private readonly IPrintTemplateCache _templateCache;
    private readonly IPrintTranslator _printTranslator;

    protected ILogger Logger => _logger;

    protected DocumentPrinter(IServiceProvider serviceProvider, ILogger logger)
    {
        _documentGeneratorFactory = serviceProvider.GetRequiredService<IDocumentGeneratorFactory>();
        _logger = logger;
        _printingService = serviceProvider.GetRequiredService<Printing.IPrintingService>();
        _templateCache = serviceProvider.GetRequiredService<IPrintTemplateCache>();
        _printTranslator = serviceProvider.GetRequiredService<IPrintTranslator>();
    }

    /// <summary>
    /// Station items are unwrapped to their underlying order items so that both overloads share one
    /// generation path.
    /// </summary>
    protected Document? GenerateDocument(IReadOnlyList<IStationItem> items, IOrder order, int station, int printCount) => GenerateDocument(items.Select(i => i.OrderItem).ToList(), order, station, printCount);

    protected Document? GenerateDocument(IReadOnlyList<IOrderItem> items, IOrder order, int station, int printCount)
    {
        // The printer is checked before the template, so a station with no printer never causes a
        // template load.
        var stationPrinter = _printingService.GetPrinter(station);
        if (stationPrinter == null)
        {
            _logger.LogError("Unable to print document due to no printer available.");
            return null;
        }

        var printTemplate = _templateCache.GetTemplate(station);
        if (printTemplate == null)
            return null;

        // The template's consolidate flag is passed into both translations, so the order and the
        // items are shaped the same way.
        var consolidateItems = printTemplate.ConsolidatesItems();
        var printOrder = _printTranslator.TranslateFromState(order, consolidateItems);
        var printItems = _printTranslator.TranslateFromState(items, consolidateItems);
        var documentGenerator = _documentGeneratorFactory.CreateGenerator(printTemplate, printOrder, printItems, stationPrinter.Number, station, printCount);
        var document = documentGenerator.Generate();
        return document;
    }

    protected async Task PrintAsync(Document document, int station)
    {
        // Relies on GenerateDocument having already found a printer for this station. The printer
        // is looked up again here rather than passed along.
        var stationPrinter = _printingService.GetPrinter(station)!;
        await _printingService.RouteAsync(document, stationPrinter.Number);
    }
}
