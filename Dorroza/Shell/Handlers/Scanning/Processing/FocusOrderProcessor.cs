/*
 * Checks whether a scanned order may be focused at the current station, without changing any
 * state. Make stations reject the code, expo stations refuse finished orders and fulfillment
 * stations refuse fulfilled ones. The handler has already raised OrderScanned with the order id
 * before this runs.
 */
namespace Dorroza.Shell.Handlers.Scanning.Processing;

using Dorroza.Printing.Templates.Elements;
using Dorroza.Shell.Services;
using Dorroza.State;

internal class FocusOrderProcessor(ICurrentStation currentStation) : IScanProcessor {
    private ICurrentStation _currentStation = currentStation;

    public QRCodeFunction Function => QRCodeFunction.FocusOrder;

    public async Task<ScanResult> ProcessAsync(ScanContext context) {
        if (_currentStation.Settings.Type == StationType.Make) {
            return new ScanResult(ScanResultStatus.Error, Resources.InvalidCodeStation);
        }

        if (_currentStation.Settings.Type == StationType.Expo && context.Order.IsFinished) {
            return new ScanResult(ScanResultStatus.Warning, Resources.OrderIsFinished);
        }

        if (_currentStation.Settings.Type == StationType.Fulfillment)
        {
            if (context.Order.FulfilledTime.HasValue) {
                return new ScanResult(ScanResultStatus.Warning, Resources.OrderIsFulfilled);
            }
        }

        // Success also requires the order to be in this station's expo or fulfillment queue; the
        // resolver fills at most one of the two, according to the station type.
        Guid? orderId = null;
        if (context.ExpoOrder is not null) {
            orderId = context.ExpoOrder.Id;
        } else if (context.FulfillmentOrder is not null)
        {
            orderId = context.FulfillmentOrder.Id;
        }

        if (!orderId.HasValue) {
            return new ScanResult(ScanResultStatus.Error, Resources.OrderIsNotAtThisStation);
        }

        return new ScanResult(ScanResultStatus.Success, Resources.OrderFound);
    }
}
