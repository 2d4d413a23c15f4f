/*
 * Builds display text for order items and orders from the shared state and the current station's
 * settings.
 */
using System.Linq;
using Dorroza.State;
using Dorroza.Shell.Services;

namespace Dorroza.Shell.Utilities;

internal class OrderFormatter : IOrderFormatter
{
    private readonly IState _state;
    private readonly ICurrentStation _currentStation;

    public OrderFormatter(IState state, ICurrentStation currentStation)
    {
        _state = state;
        _currentStation = currentStation;
    }

    /// <summary>
    /// The item number is shown only when the station enables it and the order has more than one
    /// non-ignored item. For example, item 2 with guest "A" gives "#2 : A", and on a single-item
    /// order it gives just "A".
    /// </summary>
    public string GetItemGuest(IOrderItem item)
    {
        string guest = "";

        if (_currentStation.Settings.ItemNumberVisible)
        {
            // If the order is not found in state, the number is left out.
            IOrder order = _state.GetOrder(item.Order);

            if (order is not null)
            {
                if (order.Items.Count(i => i.Ignored == false) > 1)
                    guest += $"#{item.Number}";
            }
        }

        if (!string.IsNullOrEmpty(item.Guest))
        {
            if (!string.IsNullOrEmpty(guest))
                guest += " : ";

            guest += item.Guest;
        }

        return guest;
    }

    /// <summary>
    /// A null order gives the localized Unknown text. A table is appended only when it is non-empty
    /// and differs from the name, so name "12" with table "T4" gives "12 : T4".
    /// </summary>
    public string GetOrderName(IOrder order)
    {
        if (order is null)
            return Resources.Unknown;

        string name = order.Name;

        if (!string.IsNullOrEmpty(order.Table) && order.Name != order.Table)
            name = name + " : " + order.Table;

        return name;
    }

}
