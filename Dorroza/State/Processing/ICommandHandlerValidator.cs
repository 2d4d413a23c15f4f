/*
 * Looks up internal state objects by station number and Guid ids and returns non-nullable results.
 * The order and order item lookups take no station, while the others are scoped to a station.
 */
using System;

namespace Dorroza.State.Processing
{
    internal interface ICommandHandlerValidator
    {
        IExpoItemInternal GetValidExpoItem(int station, Guid expoOrder, Guid item);
        IExpoOrderInternal GetValidExpoOrder(int station, Guid expoOrder);
        IFulfillmentOrderInternal GetValidFulfillmentOrder(int station, Guid order);
        IMakeItemInternal GetValidMakeItem(int station, Guid item);
        IOrderInternal GetValidOrder(Guid order);
        IOrderItemInternal GetValidOrderItem(Guid order, Guid item);
        IStationInternal GetValidStation(int station);
    }
}
