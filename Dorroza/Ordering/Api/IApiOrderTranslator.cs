/*
 * Converts orders between the API form, the state NewOrder and the persisted OrderInfo, and looks
 * up an item's name for a source.
 */
using Dorroza.Api.Order;
using Dorroza.Ordering.Persistence;
using Dorroza.Settings.Site;
using Dorroza.State;
using Dorroza.State.Services;
using NewOrder = Dorroza.State.Services.NewOrder;

namespace Dorroza.Ordering.Api;

internal interface IApiOrderTranslator
{
    NewOrder FromPersistence(OrderInfo orderInfo);

    string? GetName(string source, Item? item);

    Dorroza.Api.Order.Order ToApi(IOrder order);

    OrderInfo ToPersistence(NewOrder order);

    NewOrder ToState(
        NewOrderInternal order,
        Guid id,
        Guid application,
        bool wasAdvanceOrder = false
    );

    NewOrder ToState(OrderInfo order);
}
