/*
 * Permissions are numbered from one, so zero matches no named permission.
 */
namespace Dorroza.Integrations.Site;

public enum ServicePermission
{
    AddOrder = 1,

    GetOrders,

    UpdateOrder,

    CancelOrder,

    GetMetrics,

    GetProductionItems
}
