/*
 * Converts a new order. Execute runs the conversion, and the properties expose the order plus the
 * expo orders, fulfillment orders and make item lists keyed by station.
 */
using System.Collections.Generic;

namespace Dorroza.State.Processing
{
    internal interface INewOrderConverter
    {
        IReadOnlyDictionary<int, IExpoOrderInternal> ExpoOrderByStation { get; }
        IReadOnlyDictionary<int, IFulfillmentOrderInternal> FulfillmentOrderByStation { get; }
        IReadOnlyDictionary<int, List<IMakeItemInternal>> MakeItemsByStation { get; }
        IOrderInternal Order { get; }

        void Execute();
    }
}
