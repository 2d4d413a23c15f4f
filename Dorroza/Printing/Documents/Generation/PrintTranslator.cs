/*
 * Builds printer-side PrintOrder and PrintItem objects from either stored order state or an
 * incoming API order. The state path drops canceled items and can merge consolidatable top-level
 * items. The API path stamps the current time and gives every item a new id. Both size their lists
 * from the source count when it is cheaply known, and both return an empty list for a null item
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dorroza.State;
using Dorroza.State.Services;

namespace Dorroza.Printing.Documents.Generation;

internal class PrintTranslator : IPrintTranslator
{
    public PrintOrder TranslateFromState(IOrder order, bool consolidateItems)
    {
        return new PrintOrder
        {
            Id = order.Id,
            ChannelName = order.ChannelName,
            ChannelNumber = order.ChannelNumber,
            Created = order.Created,
            DestinationName = order.DestinationName,
            DestinationNumber = order.DestinationNumber,
            SourceDeviceId = order.SourceDeviceId,
            Name = order.Name,
            Phone = order.Phone,
            RequestedFinishTime = order.RequestedFinishTime,
            SourceId = order.SourceId,
            Table = order.Table,
            Items = TranslateFromState(order.Items, consolidateItems)
        };
    }

    public List<PrintItem> TranslateFromState(IEnumerable<IOrderItem> orderItems, bool consolidateItems)
    {
        if (orderItems == null)
        {
            return new List<PrintItem>();
        }

        if (consolidateItems)
        {
            return TranslateConsolidatedFromState(orderItems);
        }

        var items = CreateList<IOrderItem, PrintItem>(orderItems);

        // Every non-canceled item is kept here, including ones marked Ignored; only the
        // consolidated path skips those.
        foreach (var i in orderItems)
        {
            if (i.CanceledTime == null)
            {
                items.Add(TranslateFromState(i));
            }
        }

        return items;
    }

    /// <summary>
    /// Merges each kept item into the first earlier group it can consolidate with, so output keeps
    /// first-seen order. For example, A with quantity 2 followed by B with quantity 1 that
    /// consolidates with A yields one entry with quantity 3 and ItemIds holding A's and B's ids.
    /// </summary>
    private List<PrintItem> TranslateConsolidatedFromState(IEnumerable<IOrderItem> orderItems)
    {
        var items = CreateList<IOrderItem, PrintItem>(orderItems);

        // processedItems and items each gain one entry per new group, so an index found in one
        // addresses the matching PrintItem in the other.
        var processedItems = new List<IOrderItem>();
        foreach (var orderItem in orderItems)
        {
            if (!orderItem.Ignored)
            {
                if (orderItem.CanceledTime == null)
                {
                    var itemIndex = -1;
                    for (var i = 0; i < processedItems.Count; i++)
                    {
                        if (orderItem.CanConsolidate(processedItems[i]))
                        {
                            itemIndex = i;
                            break;
                        }
                    }

                    if (itemIndex < 0)
                    {
                        processedItems.Add(orderItem);
                        items.Add(TranslateFromState(orderItem));
                    }
                    else
                    {
                        var item = items[itemIndex];
                        item.ItemIds.Add(orderItem.Id);
                        // The merged entry keeps the first item's name, price, notes and
                        // modifiers; only ids and quantity accumulate.
                        item.Quantity += orderItem.Quantity;
                    }
                }
            }
        }

        return items;
    }

    /// <summary>
    /// Creates a list with initial capacity if the source is an ICollection.
    /// </summary>
    private static List<TDestination> CreateList<TSource, TDestination>(IEnumerable<TSource> source)
    {
        // Capacity is only a hint: the returned list always starts empty, and non-collection
        // sources are not enumerated just to count them.
        if (source is not ICollection<TSource> collection)
        {
            return [];
        }

        return new List<TDestination>(collection.Count);
    }

    /// <summary>
    /// Modifiers are translated with consolidation off, so canceled modifiers are dropped but equal
    /// ones stay separate.
    /// </summary>
    private PrintItem TranslateFromState(IOrderItem orderItem)
    {
        var item = new PrintItem
        {
            Name = orderItem.Name,
            Price = orderItem.Price,
            Quantity = orderItem.Quantity,
            Number = orderItem.Number,
            Guest = orderItem.Guest,
            Notes = orderItem.Notes,
            ItemFormats = orderItem.ItemFormats,
            ItemIds = CreateSingleItemList(orderItem.Id),
            Modifiers = TranslateFromState(orderItem.Modifiers,false)
        };

        return item;
    }

    /// <summary>
    /// ChannelName and DestinationName both come from SourceChannelName, and Created is the
    /// translation time, so translating one API order twice gives different creation times.
    /// </summary>
    public PrintOrder TranslateFromApi(NewOrder order)
    {
        return new PrintOrder
        {
            Id = order.Id,
            ChannelName = order.SourceChannelName,
            Created = DateTimeOffset.UtcNow,
            DestinationName = order.SourceChannelName,
            SourceDeviceId = order.SourceDeviceId,
            Name = order.Name,
            Phone = order.Phone,
            RequestedFinishTime = order.RequestedTime,
            SourceId = order.SourceId,
            Table = order.Table,
            Items = TranslateFromApi(order.Items)
        };
    }

    /// <summary>
    /// Each call generates a new Guid as the item's only id, so ids differ across repeated
    /// translations of the same API order.
    /// </summary>
    private PrintItem TranslateFromApi(NewItem newItem)
    {
        var item = new PrintItem
        {
            Name = newItem.Name,
            Price = newItem.Price,
            Quantity = newItem.Quantity,
            Guest = newItem.Guest,
            Notes = newItem.Notes,
            ItemFormats = newItem.ItemFormats,
            ItemIds = CreateSingleItemList(Guid.NewGuid()),
            Modifiers = TranslateFromApi(newItem.Modifiers)
        };

        return item;
    }

    public List<PrintItem> TranslateFromApi(IEnumerable<NewItem> newItems)
    {
        if (newItems == null)
        {
            return new List<PrintItem>();
        }

        var items = CreateList<NewItem, PrintItem>(newItems);

        foreach (var i in newItems)
        {
            items.Add(TranslateFromApi(i));
        }

        return items;
    }

    /// <summary>
    /// Creates a list with a single item.
    /// </summary>
    private static List<T> CreateSingleItemList<T>(T item)
    {
        const int capacity = 1;

        // The result has Count 1 with the item at index 0, the same as a list built with Add.
        var list = new List<T>(capacity);
        CollectionsMarshal.SetCount(list, capacity); // fast array bump
        CollectionsMarshal.AsSpan(list)[0] = item;   // write directly

        return list;
    }
}
