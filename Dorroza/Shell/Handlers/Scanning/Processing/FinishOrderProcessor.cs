/*
 * Finishes an order from a scan, but only at an expo station. It rejects other station types,
 * orders missing from this station's expo queue and orders already finished. Otherwise it passes
 * the expo order to the state client and returns that result as is.
 */
namespace Dorroza.Shell.Handlers.Scanning.Processing;

using Dorroza.Printing.Templates.Elements;
using Dorroza.Shell.Services;

internal class FinishOrderProcessor(
    IScanStateClient stateClient,
    ICurrentStation currentStation,
    ILogger<FinishOrderProcessor> logger)
    : IScanProcessor {
    private IScanStateClient _stateClient = stateClient;
    private ICurrentStation _currentStation = currentStation;
    private ILogger<FinishOrderProcessor> _logger = logger;

    public QRCodeFunction Function => QRCodeFunction.FinishOrder;

    public async Task<ScanResult> ProcessAsync(ScanContext context) {
        if (_currentStation.Settings.Type != StationType.Expo) {
            _logger.LogInformation("QR code cannot be scanned at this station.");
            return new ScanResult(ScanResultStatus.Error, Resources.InvalidCodeStation);
        }

        // The resolver fills ExpoOrder only at expo stations and only when the order is in this
        // station's queue, so null means the order is not queued here.
        if (context.ExpoOrder is null) {
            return new ScanResult(ScanResultStatus.Error, Resources.OrderIsNotAtThisStation);
        }

        if (context.Order.IsFinished) {
            return new ScanResult(ScanResultStatus.Warning, Resources.OrderAlreadyFinished);
        }

        return await _stateClient.FinishOrderAsync(context.ExpoOrder);
    }
}
