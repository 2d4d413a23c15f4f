/*
 * Converts advance orders between four forms: the API new order, the local AdvanceOrder, the
 * persisted AdvanceOrderInfo and the site AdvanceOrder exchanged between devices.
 */
using Dorroza.Api.Order;
using Dorroza.Ordering.Persistence;
using Dorroza.State.AdvanceOrders.Site;
using SiteAdvanceOrder = Dorroza.State.AdvanceOrders.Site.AdvanceOrder;

namespace Dorroza.Ordering.AdvanceOrders;

internal interface IAdvanceOrderTranslator
{
    AdvanceOrder ToLocal(NewOrderInternal order, Guid id, Guid application, DateTimeOffset receivedTime);
    AdvanceOrder ToLocal(AdvanceOrderInfo order);
    NewOrderInternal ToApi(AdvanceOrder order);

    AdvanceOrderInfo ToPersistence(AdvanceOrder order);
    AdvanceOrderInfo ToPersistence(SiteAdvanceOrder order);

    /// <summary>
    /// full is the flag from an AdvanceOrderRequest; FullSyncOrderIdentifier passes the Full value
    /// the reconcile reply gave for that order.
    /// </summary>
    SiteAdvanceOrder ToSite(AdvanceOrderInfo order, bool full);
    SiteAdvanceOrder ToSite(AdvanceOrder order, bool full);

    void Update(AdvanceOrderInfo order, AdvanceOrderChange change);
    void Update(SiteAdvanceOrder order, AdvanceOrder change);
    void Update(SiteAdvanceOrder existing, AdvanceOrderChange change);
}
