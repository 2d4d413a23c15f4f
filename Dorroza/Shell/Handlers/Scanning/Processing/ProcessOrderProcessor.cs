/*
 * Handles process-order scans outside make stations. The next step is chosen from which order the
 * scan context carries: an expo order goes to FinishOrderProcessor, otherwise a fulfillment order
 * goes to FulfillOrderProcessor. Make stations, and contexts with neither order, get an
 * invalid-station error.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Shell.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.Shell.Handlers.Scanning.Processing;
/// <summary>
/// The logger is typed with ProcessItemProcessor, so its entries use that category.
/// </summary>
internal sealed class ProcessOrderProcessor(
    IServiceProvider serviceProvider,
    ICurrentStation currentStation,
    ILogger<ProcessItemProcessor> logger) : IScanProcessor
{
    public QRCodeFunction Function => QRCodeFunction.ProcessOrder;

    public async Task<ScanResult> ProcessAsync(ScanContext context)
    {
        if (currentStation.Settings.Type == Dorroza.StationType.Make)
        {
            logger.LogInformation("QR code cannot be scanned at this station.");

            return new ScanResult(ScanResultStatus.Error, Resources.InvalidCodeStation);
        }

        IScanProcessor? scanProcessor = null;

        // The expo order takes precedence when both orders are present.
        if (context.ExpoOrder is not null)
        {
            scanProcessor = serviceProvider.GetRequiredService<FinishOrderProcessor>();
        }
        else if (context.FulfillmentOrder is not null)
        {
            scanProcessor = serviceProvider.GetRequiredService<FulfillOrderProcessor>();
        }

        if (scanProcessor is not null)
        {
            return await scanProcessor.ProcessAsync(context);
        }

        logger.LogInformation("QR code cannot be scanned at this station.");

        return new ScanResult(ScanResultStatus.Error, Resources.InvalidCodeStation);
    }
}
