/*
 * FulfillmentBatchRemove command naming a batch Id, a station, an expo order and item Guids; Items
 * is null until assigned.
 */
namespace Dorroza.State.Commands;

using System;
using System.Collections.Generic;

public class FulfillmentBatchRemoveCommand : OrderCommand
{
    public Guid Id { get; set; }

    public int Station { get; set; }

    public Guid ExpoOrder { get; set; }

    public List<Guid> Items { get; set; } = null!;
}
