/*
 * Handles process-item scans. It first refuses finished orders, then delegates by station type: a
 * make station uses FinishItemProcessor and an expo station uses ApproveItemProcessor. Each
 * delegate is resolved from the service provider at scan time, and its result is returned
 * unchanged. Any other station type is logged and returned as an invalid-station error.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Shell.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.Shell.Handlers.Scanning.Processing;
internal sealed class ProcessItemProcessor(
    ICurrentStation currentStation,
    IServiceProvider serviceProvider,
    ILogger<ProcessItemProcessor> logger) : IScanProcessor
{
    public QRCodeFunction Function => QRCodeFunction.ProcessItem;

    public async Task<ScanResult> ProcessAsync(ScanContext context)
    {
        // A finished order gives a warning, not an error. This is checked before the station type,
        // so it applies at every station.
        if (context.Order.IsFinished)
        {
            return new ScanResult(ScanResultStatus.Warning, Resources.OrderIsFinished);
        }

        IScanProcessor? scanProcessor = null;

        if (currentStation.Settings.Type == Dorroza.StationType.Make)
        {
            scanProcessor = serviceProvider.GetRequiredService<FinishItemProcessor>();
        }
        else if (currentStation.Settings.Type == Dorroza.StationType.Expo)
        {
            scanProcessor = serviceProvider.GetRequiredService<ApproveItemProcessor>();
        }

        if (scanProcessor is not null)
        {
            return await scanProcessor.ProcessAsync(context);
        }

        logger.LogInformation("QR code cannot be scanned at this station.");

        return new ScanResult(ScanResultStatus.Error, Resources.InvalidCodeStation);
    }
}
