/*
 * Turns raw scanner input into a ScanContext. It decodes the QR data and finds the order in state.
 * Then, by the code's function, it finds the order item and this station's expo or fulfillment
 * queue entry. A failed required lookup sets a message and returns with Valid false. A missing
 * queue entry only leaves its property null, and processors reject it.
 */
namespace Dorroza.Shell.Handlers.Scanning;

using Resources = Dorroza.Shell.Resources;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;
using Dorroza.Settings.Site;
using Dorroza.Shell.Services;
using Dorroza.State;

internal class ScanContextResolver
    (IState state, IScanDeserializer deserializer, ICurrentStation currentStation) : IScanContextResolver {
    private IState _state = state;
    private IScanDeserializer _deserializer = deserializer;
    private ICurrentStation _currentStation = currentStation;

    public ScanContext Resolve(string input) {
        var result = new ScanContext();

        if (!_deserializer.TryDeserialize(input, out var data)) {
            result.Message = Resources.InvalidCode;
            return result;
        }

        result.Data = data;
        if (data == null || !data.IsValid()) {
            result.Message = Resources.InvalidCode;
            return result;
        }

        // Read only after the checks above, because it needs the decoded OrderId.
        result.Order = _state.GetOrder(data.OrderId);

        if (result.Order == null) {
            result.Message = Resources.OrderNotFound;
            return result;
        }

        if (IsItemContext(data.Function)) {
            // For FinishItem, ApproveItem and ProcessItem codes a missing item makes the scan
            // invalid.
            result.OrderItem = result.Order.Items.FirstOrDefault(i => i.Id == data.ItemId);
            if (result.OrderItem == null) {
                result.Message = Resources.ItemNotFound;
                return result;
            }
        }

        if (IsOrderContext(data.Function)) {
            // Only expo and fulfillment stations look up a queue entry; the match uses reference
            // equality on the interface, so the entry must hold the same order instance that
            // GetOrder returned.
            if (_currentStation.Settings.Type == StationType.Expo) {
                var expoQueue = _state.GetExpoQueue(_currentStation.Settings.Number, true);
                result.ExpoOrder = expoQueue.GetOrders().FirstOrDefault(i => i.Order == result.Order);
            } else if (_currentStation.Settings.Type == StationType.Fulfillment)
            {
                var fulfillmentQueue = _state.GetFulfillmentQueue(_currentStation.Settings.Number, true);
                result.FulfillmentOrder = fulfillmentQueue.GetOrders().FirstOrDefault(i => i.Order == result.Order);
            }
        }

        // Reached only once every lookup the function needs has passed.
        result.Valid = true;

        return result;
    }

    private bool IsItemContext(QRCodeFunction function) {
        return function is QRCodeFunction.FinishItem
            or QRCodeFunction.ApproveItem
            or QRCodeFunction.ProcessItem;
    }

    private bool IsOrderContext(QRCodeFunction function) {
        return function is QRCodeFunction.FocusOrder
            or QRCodeFunction.FinishOrder
            or QRCodeFunction.FulfillOrder
            or QRCodeFunction.ProcessOrder
            or QRCodeFunction.ReadyOrder;
    }
}
