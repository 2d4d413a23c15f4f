using Dorroza.State;

namespace Dorroza.Shell.Utilities;

/// <summary>
/// Display names of orders and guests.
/// </summary>
internal interface IOrderFormatter
{
    string GetItemGuest(IOrderItem item);
    string GetOrderName(IOrder order);
}
