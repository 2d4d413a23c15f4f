/*
 * Adds modifiers, each possibly with nested child modifiers, to items of an order. Every top-level
 * entry is attached to the order item named by its ParentEntryId after its Details have been
 * turned into child modifiers by ProcessDetails, which recurses to any depth and builds each level
 * bottom-up. One ModifierOrdered change is reported after all entries.
 */
using Dorroza.Ordering.State.Commands;
using System.Collections.Generic;

namespace Dorroza.Ordering.State.Handlers
{
    internal class OrderModifiersCommandHandler : OrderCommandHandler<OrderModifiersCommand>
    {
        public OrderModifiersCommandHandler(System.IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(OrderModifiersCommand command, Order order)
        {
            foreach (CommandOrderItemModifier commandModifier in command.Details)
            {
                OrderItem parentOrderItem = GetValidOrderItem(commandModifier.ParentEntryId, order);
                // A null Details list becomes an empty child list, so every modifier is built with
                // a non-null list.
                List<OrderItemModifier> childOrderItemModifiers = commandModifier.Details == null ? new List<OrderItemModifier>() :
                    ProcessDetails(commandModifier.Details);
                OrderItemModifier orderItemModifier = CreateModifier(commandModifier, childOrderItemModifiers);

                parentOrderItem.AddModifier(orderItemModifier);
            }

            order.ReportChange(OrderChangedType.ModifierOrdered);
        }

        private static OrderItemModifier CreateModifier(CommandOrderItemModifier detail, List<OrderItemModifier> childModifiers)
        {
            return new OrderItemModifier(detail.Id, detail.ItemId, detail.ModifierCodeId, detail.ModifierGroupId,
                detail.ParentEntryId, detail.Description, detail.Quantity, detail.Price, childModifiers);
        }

        /// <summary>
        /// Example: entry A whose Details hold B, whose Details hold C, yields C with no children,
        /// then B holding C, and the caller builds A with a list containing B.
        /// </summary>
        private List<OrderItemModifier> ProcessDetails(List<CommandOrderItemModifier> details)
        {
            var modifiers = new List<OrderItemModifier>();

            foreach (CommandOrderItemModifier detail in details)
            {
                List<OrderItemModifier> childModifiers = detail.Details == null ? new List<OrderItemModifier>() :
                    ProcessDetails(detail.Details);
                OrderItemModifier orderItemModifier = CreateModifier(detail, childModifiers);

                modifiers.Add(orderItemModifier);
            }

            return modifiers;
        }
    }
}
