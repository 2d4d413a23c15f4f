/*
 * Creates fresh Guids in bulk, either a given number of them or one for an order item plus one for
 * each of its modifiers at any depth.
 */
using System;
using System.Collections.Generic;
using Dorroza.Ordering.State;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal static class IdGenerator
{       
    /// <summary>
    /// A count of zero gives an empty list, and a negative count makes the List constructor throw.
    /// </summary>
    internal static List<Guid> Count(int count)
    {
        var ids = new List<Guid>(count);
        for (var i = 0; i < count; i++)
        {
            ids.Add(Guid.NewGuid());
        }

        return ids;
    }

    internal static List<Guid> ForItem(IOrderItem orderItem)
    {
        var ids = new List<Guid> {Guid.NewGuid()};
        if (orderItem.Modifiers.Count > 0)
        {
            ids.AddRange(ForModifiers(orderItem.Modifiers));
        }

        return ids;
    }
    
    /// <summary>
    /// Ids come out depth first: an item with modifiers M1 (holding N1) and M2 yields ids for item,
    /// M1, N1, M2 in that order.
    /// </summary>
    private static List<Guid> ForModifiers(IEnumerable<IOrderItemModifier> orderItemModifiers)
    {
        var ids = new List<Guid>();
        foreach (var orderItemModifier in orderItemModifiers)
        {
            ids.Add(Guid.NewGuid());
            if (orderItemModifier.Modifiers.Count > 0)
            {
                ids.AddRange(ForModifiers(orderItemModifier.Modifiers));
            }
        }

        return ids;
    }
}
