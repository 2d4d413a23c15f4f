/*
 * MakeItemAcknowledgeRejection command targeting one item at one station of an order.
 */
namespace Dorroza.State.Commands;

using System;

public class MakeItemAcknowledgeRejectionCommand : OrderCommand
{
    public Guid Item { get; set; }

    public int Station { get; set; }
}
