/*
 * Fulfills a scanned order, but only at a fulfillment station. The order must be in this station's
 * fulfillment queue, not yet fulfilled, and made. Only then is it passed to the state client,
 * whose result is returned unchanged.
 */
namespace Dorroza.Shell.Handlers.Scanning.Processing;

using Dorroza.Printing.Templates.Elements;
using Dorroza.Shell.Services;

internal class FulfillOrderProcessor(
    IScanStateClient stateClient,
    ICurrentStation currentStation,
    ILogger<FulfillOrderProcessor> logger)
    : IScanProcessor {
    private IScanStateClient _stateClient = stateClient;
    private ICurrentStation _currentStation = currentStation;
    private ILogger<FulfillOrderProcessor> _logger = logger;

    public QRCodeFunction Function => QRCodeFunction.FulfillOrder;

    public async Task<ScanResult> ProcessAsync(ScanContext context) {
        if (_currentStation.Settings.Type != StationType.Fulfillment) {
            _logger.LogInformation("QR code cannot be scanned at this station.");
            return new ScanResult(ScanResultStatus.Error, Resources.InvalidCodeStation);
        }

        if (context.FulfillmentOrder is null) {
            return new ScanResult(ScanResultStatus.Error, Resources.OrderIsNotAtThisStation);
        }

        // An already fulfilled order is reported as a warning, while an order that is not yet made
        // is an error.
        if (context.FulfillmentOrder.IsFulfilled) {
            return new ScanResult(ScanResultStatus.Warning, Resources.OrderAlreadyFulfilled);
        }

        if (!context.FulfillmentOrder.IsMade)
        {
            _logger.LogInformation("QR code order cannot be fulfilled when not made.");
            return new ScanResult(ScanResultStatus.Error, Resources.OrderIsNotPrepared);
        }

        return await _stateClient.FulfillOrderAsync(context.FulfillmentOrder);
    }
}
