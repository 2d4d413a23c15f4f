/*
 * Base class for handlers that act on several orders at once. HandleCommand resolves every id in
 * the command's OrderIds into a dictionary keyed by order id, passes that same dictionary to the
 * derived handler, and then applies each set of calculated changes to the order it names. Because
 * the dictionary is shared, orders a derived handler adds to it can receive calculated changes
 * too.
 */
using Dorroza.Ordering.State.Calculation;
using Dorroza.Ordering.State.Commands;
using Dorroza.State.Commands;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;

namespace Dorroza.Ordering.State.Handlers
{
    internal abstract class OrdersCommandHandler<T> : OrderingCommandHandler<T>, IOrdersCommandHandler
        where T : OrdersCommand
    {
        private readonly IOrderChangeApplier _orderChangeApplier;

        public OrdersCommandHandler(IServiceProvider serviceProvider)
        {
            _orderChangeApplier = serviceProvider.GetRequiredService<IOrderChangeApplier>();
        }

        Type IOrdersCommandHandler.CommandType => typeof(T);

        protected abstract void HandleCommand(T command, IDictionary<Guid, Order> orders, IOrderingState state);

        protected override void HandleCommand(T command, IOrderingState state)
        {
            IDictionary<Guid, Order> orders = GetValidOrders(command, state);

            HandleCommand(command, orders, state);

            if (command.CalculatedChanges != null)
            {
                ProcessCalculatedChanges(command.CalculatedChanges, orders);
            }
        }

        private static IDictionary<Guid, Order> GetValidOrders(T command, IOrderingState state)
        {
            var orders = new Dictionary<Guid, Order>();

            foreach (Guid orderId in command.OrderIds)
            {
                Order order = CommandHelper.GetValidOrder(orderId, state);

                // Dictionary.Add throws ArgumentException when OrderIds lists the same order
                // twice.
                orders.Add(order.Id, order);
            }

            return orders;
        }

        /// <summary>
        /// Runs only the derived step on orders the caller supplies, without the lookup or the
        /// calculated changes.
        /// </summary>
        void IOrdersCommandHandler.HandleCommand(OrdersCommand command, IDictionary<Guid, Order> orders, IOrderingState state)
        {
            HandleCommand((T)command, orders, state);
        }

        private void ProcessCalculatedChanges(IEnumerable<OrderCalculatedChanges> changeList, IDictionary<Guid, Order> orders)
        {
            foreach (OrderCalculatedChanges changes in changeList)
            {
                // The first property of each change set carries the order id; an id missing from
                // the dictionary makes the indexer throw KeyNotFoundException.
                Guid orderId = changes.Properties[0].GetGuidValue();
                Order order = orders[orderId];

                _orderChangeApplier.ApplyChanges(changes, order);
            }
        }
    }
}
