/*
 * OrderItemCancel command naming one item within the inherited order.
 */
namespace Dorroza.State.Commands;

using System;

public class OrderItemCancelCommand : OrderCommand
{
    public Guid Item { get; set; }
}
