/*
 * Provides a cursor over a rank-ordered list of calculated orders that starts on the last element
 * and moves toward the front. Current is null once the index falls below zero, and Shifted yields
 * the orders after the cursor.
 */
using System.Collections;

namespace Dorroza.State.Timing.Priority;


internal class OrderList : IOrderList
{
    private int _index;
    private readonly List<ICalculatedOrder> _orders;

    public OrderList(List<ICalculatedOrder> orders)
    {
        // For an empty list the index starts at -1, so Current is null immediately.
        _index = orders.Count - 1;
        _orders = orders;
    }

    public ICalculatedOrder? Current => _index < 0 ? null : _orders[_index];
    public int Index => _index;
    public IReadOnlyList<ICalculatedOrder> Orders => _orders;

    public IEnumerable<ICalculatedOrder> Shifted
    {
        get
        {
            for (int index = _index + 1; index < _orders.Count; index++) yield return _orders[index];
        }
    }

    public void MovePrior()
    {
        _index--;
    }

    public void Reset()
    {
        _index = _orders.Count - 1;
    }
}
