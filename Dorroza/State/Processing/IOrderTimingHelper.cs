/*
 * Applies an OrderTiming to an order, given an isInitial flag and the command context.
 */
using Dorroza.State.Commands;

namespace Dorroza.State.Processing
{
    internal interface IOrderTimingHelper
    {
        void UpdateOrderTiming(IOrderInternal order, OrderTiming orderTiming, bool isInitial, ICommandContext context);
    }
}
