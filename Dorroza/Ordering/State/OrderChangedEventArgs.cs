/*
 * Carries the order and the kind of change to OrderChanged handlers; both are fixed at
 * construction and can only be read afterwards.
 */
namespace Dorroza.Ordering.State;

using System;

public class OrderChangedEventArgs : EventArgs
{
    private readonly IOrder _order;

    private readonly OrderChangedType _type;

    public IOrder Order => this._order;

    public OrderChangedType Type => this._type;

    internal OrderChangedEventArgs(IOrder order, OrderChangedType type)
    {
        this._order = order;
        this._type = type;
    }
}
