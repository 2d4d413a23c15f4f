/*
 * Base class for handlers that change one order. Its state-level HandleCommand resolves the
 * command's OrderId to an Order, runs the derived per-order HandleCommand, and then, when the
 * command carries calculated changes, applies them to that order through the change applier taken
 * from the service provider. The explicit IOrderCommandHandler members let a caller that already
 * holds an Order run only the per-order step. The modifier, payment and surcharge lookups throw
 * CommandException when the id is not found.
 */
using Dorroza.Ordering.State.Calculation;
using Dorroza.Ordering.State.Commands;
using Dorroza.State.Commands;
using OrderCommand = Dorroza.Ordering.State.Commands.OrderCommand;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Dorroza.Ordering.State.Handlers
{
    internal abstract class OrderCommandHandler<T> : OrderingCommandHandler<T>, IOrderCommandHandler
        where T : OrderCommand
    {
        private readonly IOrderChangeApplier _orderChangeApplier;

        Type IOrderCommandHandler.CommandType => typeof(T);

        protected OrderCommandHandler(IServiceProvider serviceProvider)
        {
            // GetRequiredService throws InvalidOperationException when no IOrderChangeApplier is
            // registered, so construction fails at once.
            _orderChangeApplier = serviceProvider.GetRequiredService<IOrderChangeApplier>();
        }

        protected static Order GetValidOrder(T command, IOrderingState state)
        {
            return CommandHelper.GetValidOrder(command.OrderId, state);
        }

        protected static OrderItem GetValidOrderItem(Guid orderItemId, Order order)
        {
            return CommandHelper.GetValidOrderItem(orderItemId, order);
        }

        protected static OrderItemModifier GetValidOrderItemModifier(Guid orderItemModifierId, OrderItem orderItem)
        {
            OrderItemModifier orderItemModifier = (OrderItemModifier)orderItem.GetModifier(orderItemModifierId);

            if (orderItemModifier is null)
            {
                throw new CommandException("Modifier not found.");
            }

            return orderItemModifier;
        }

        protected static Payment GetValidPayment(Guid paymentId, Order order)
        {
            Payment payment = (Payment)order.GetPayment(paymentId);

            if (payment is null)
            {
                throw new CommandException("Payment not found.");
            }

            return payment;
        }

        protected static OrderSurcharge GetValidSurcharge(Guid surchargeId, Order order)
        {
            OrderSurcharge surcharge = (OrderSurcharge)order.GetSurcharge(surchargeId);

            if (surcharge is null)
            {
                throw new CommandException("Surcharge not found.");
            }

            return surcharge;
        }

        protected abstract void HandleCommand(T command, Order order);

        protected override void HandleCommand(T command, IOrderingState state)
        {
            Order order = GetValidOrder(command, state);

            HandleCommand(command, order);

            // Changes are applied only after the derived handler has run, so they act on the order
            // as the command left it.
            if (command.CalculatedChanges != null)
            {
                _orderChangeApplier.ApplyChanges(command.CalculatedChanges, order);
            }
        }

        /// <summary>
        /// This path skips the order lookup and the calculated changes; a command of another type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        void IOrderCommandHandler.HandleCommand(OrderCommand command, Order order)
        {
            HandleCommand((T)command, order);
        }
    }
}
