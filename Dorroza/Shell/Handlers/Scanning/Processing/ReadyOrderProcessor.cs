/*
 * Marks a scanned order as ready, but only away from make stations. The checks run in a fixed
 * order: a make station gives an error, an already-ready order gives a warning, and an order not
 * yet started gives an error. Otherwise the state client readies the order and its result is
 * returned.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Shell.Services;
using Microsoft.Extensions.Logging;

namespace Dorroza.Shell.Handlers.Scanning.Processing;
internal sealed class ReadyOrderProcessor(
    IScanStateClient stateClient,
    ICurrentStation currentStation,
    ILogger<ReadyOrderProcessor> logger) : IScanProcessor
{
    public QRCodeFunction Function => QRCodeFunction.ReadyOrder;

    public async Task<ScanResult> ProcessAsync(ScanContext context)
    {
        if (currentStation.Settings.Type == Dorroza.StationType.Make)
        {
            logger.LogInformation("QR code cannot be scanned at this station.");

            return new ScanResult(ScanResultStatus.Error, Resources.InvalidCodeStation);
        }
        if (context.Order.IsReady)
        {
            return new ScanResult(ScanResultStatus.Warning, Resources.OrderAlreadyReady);
        }
        // Because readiness is tested first, a ready order always gets the warning, even if it
        // reports not started.
        if (!context.Order.IsStarted)
        {
            logger.LogInformation("QR code order cannot be readied when not started.");

            return new ScanResult(ScanResultStatus.Error, Resources.OrderHasNotBeenStarted);
        }

        return await stateClient.ReadyOrderAsync(context.Order);
    }
}
