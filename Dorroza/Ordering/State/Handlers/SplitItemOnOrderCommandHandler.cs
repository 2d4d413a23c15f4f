/*
 * Splits one sent order item into SplitCount parts. The original item becomes the first part, and
 * clones with deep-copied modifiers are added for the rest. The clone loop and the recursive
 * CopyModifiers share one index into command.NewEntryIds, so every new item and modifier takes the
 * next unused id. The item price and each top-level modifier price are then spread across the
 * parts by MoneyHelper.Allocate. Last, the order reports ItemSplit.
 */
using Dorroza.Ordering.State.Commands;

namespace Dorroza.Ordering.State.Handlers;

internal class SplitItemOnOrderCommandHandler : OrderCommandHandler<SplitItemOnOrderCommand>
{
    public SplitItemOnOrderCommandHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    protected override void HandleCommand(SplitItemOnOrderCommand command, Order order)
    {
        OrderItem item = GetValidOrderItem(command.OrderItemId, order);
        List<OrderItem> splitOrderItems = new();

        //Split original order item and keep it as the first split
        decimal previousPrice = item.Price;
        // previousPrice was read before Split runs, and it is the total that is allocated over all
        // parts further down.
        item.Split(command.SplitCount, command.SplitItemId);
        splitOrderItems.Add(item);

        //Create new items for other splits and copy of all applicable data
        int newEntryIdIndex = 0;
        // Adds SplitCount − 1 clones; for SplitCount 3 the loop runs twice. For an item with two
        // modifiers, one of which has a child, each clone needs 1 + 3 = 4 ids, so NewEntryIds
        // needs 8.
        for (int i = 0; i < command.SplitCount - 1; i++)
        {
            // The post-increment gives this id to the clone and moves the shared index on, so
            // CopyModifiers starts at the next id.
            Guid newEntryId = command.NewEntryIds[newEntryIdIndex++];
            OrderItem splitOrderItem = new(
                newEntryId,
                item.ItemId,
                1,
                item.Price,
                item.Description,
                item.OrderedTime,
                item.CourseId,
                item.Seat,
                item.DestinationId,
                item.MenuItemId,
                CopyModifiers(newEntryId, item.Modifiers, command.NewEntryIds, ref newEntryIdIndex)
            );
            splitOrderItem.UpdateDestination(item.DestinationId);
            // SplitCount and SplitItemId are read after Split has set them on the original, which
            // is what the null-forgiving operators rely on.
            splitOrderItem.Split(item.SplitCount!.Value, (Guid)item.SplitItemId!);
            if (item.Message is not null)
            {
                splitOrderItem.UpdateMessage(item.Message);
            }
            // Clones take the original's sent time. SentTime!.Value requires the original to have
            // been sent, and .Value throws when it is null.
            splitOrderItem.Send(item.SentTime!.Value, null);
            // Each clone goes into the order and into the local list, so the allocation below
            // covers every part.
            order.AddItem(splitOrderItem);
            splitOrderItems.Add(splitOrderItem);
        }

        //Split item price and update child splits
        MoneyHelper.Allocate(
            splitOrderItems,
            previousPrice,
            (OrderItem i) => i.Price / i.SplitCount!.Value,
            (OrderItem i, decimal a) => i.UpdatePrice(a)
        );

        //Update modifiers
        List<OrderItemModifier> splitOrderItemModifiers = splitOrderItems
            .SelectMany((OrderItem i) => i.Modifiers)
            .ToList();
        // Copied modifiers take new ids but keep their parent's SplitModifierId, so they are
        // matched by that.
        foreach (OrderItemModifier parentModifier in item.Modifiers)
        {
            // Each part's matching copy gets a share of Price / SplitCount; with price 1.00 and
            // SplitCount 3, each share starts at 1/3. parentModifier.Price is read before Allocate
            // runs, so rewriting the original's own modifier inside the allocation leaves this
            // total unchanged. Only top-level modifiers are handled here.
            MoneyHelper.Allocate(
                splitOrderItemModifiers.Where((OrderItemModifier i) => i.SplitModifierId == parentModifier.SplitModifierId),
                parentModifier.Price,
                (OrderItemModifier i) => i.Price / command.SplitCount,
                (OrderItemModifier i, decimal a) => i.UpdatePrice(a)
            );
        }

        //Report change
        order.ReportChange(OrderChangedType.ItemSplit);
    }

    /// <summary>
    /// Deep-copies a modifier tree under a new parent and draws ids in depth-first preorder through
    /// the shared ref index. Indexing past the end of newEntryIds throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private List<OrderItemModifier> CopyModifiers(
        Guid parentEntryId,
        IEnumerable<OrderItemModifier> modifiers,
        List<Guid> newEntryIds,
        ref int newEntryIdIndex)
    {
        List<OrderItemModifier> newModifiers = new();
        foreach (OrderItemModifier modifier in modifiers)
        {
            // The id is taken before the recursion, so a parent always comes before its children
            // in newEntryIds.
            Guid newEntryId = newEntryIds[newEntryIdIndex++];
            // The children are copied with newEntryId as their parent, so the copied tree has the
            // same shape with fresh ids.
            OrderItemModifier newModifier = new(
                newEntryId,
                modifier.ItemId,
                modifier.ModifierCodeId,
                modifier.ModifierGroupId,
                parentEntryId,
                modifier.Description,
                modifier.Quantity,
                modifier.Price,
                CopyModifiers(newEntryId, modifier.Modifiers, newEntryIds, ref newEntryIdIndex)
            );
            newModifier.UpdateSplitModifierId(modifier.SplitModifierId);
            newModifiers.Add(newModifier);
        }

        return newModifiers;
    }
}
