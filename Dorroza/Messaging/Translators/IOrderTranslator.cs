using Dorroza.Api.Order;
using Dorroza.State;
using Order = Dorroza.Api.Order.Order;

namespace Dorroza.Messaging.Translators
{
    /// <summary>
    /// Maps state orders and advance orders to the order API types sent in webhooks.
    /// </summary>
    internal interface IOrderTranslator
    {
        Order Translate(IOrder stateOrder);
        Order Translate(IOrder stateOrder, bool includeProductionItems);
        AdvanceOrder Translate(Dorroza.Ordering.AdvanceOrders.AdvanceOrder advanceOrder);
    }
}
