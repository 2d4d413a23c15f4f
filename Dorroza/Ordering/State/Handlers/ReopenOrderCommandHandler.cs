/*
 * Reopens an order and its party. The base step reopens the order and applies calculated changes;
 * the party is then reopened with the command's table, or none, and unless the order becomes a tab
 * the party is seated at that table.
 */
using Dorroza.Ordering.State.Commands;
using System;

namespace Dorroza.Ordering.State.Handlers
{
    internal class ReopenOrderCommandHandler : OrderCommandHandler<ReopenOrderCommand>
    {
        public ReopenOrderCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(ReopenOrderCommand command, IOrderingState state)
        {
            base.HandleCommand(command, state);

            // The order is looked up again here only to find its party id.
            Guid partyId = ReopenParty(GetValidOrder(command, state).PartyId, command, state);

            if (!command.MakeTab)
            {
                // When MakeTab is false, TableId must have a value, or Value throws
                // InvalidOperationException.
                CommandHelper.SeatPartyAtTable(command.TableId.Value, partyId, state);
            }
        }

        protected override void HandleCommand(ReopenOrderCommand command, Order order)
        {
            order.Reopen();
        }

        private static Guid ReopenParty(Guid partyId, ReopenOrderCommand command, IOrderingState state)
        {
            Party party = CommandHelper.GetValidParty(partyId, state);

            // A null list reaches Party.Reopen when the command names no table.
            System.Collections.Generic.List<Guid> tableIds = null;
            if (command.TableId.HasValue)
            {
                tableIds = new System.Collections.Generic.List<Guid> { command.TableId.Value };
            }

            party.Reopen(tableIds, command.EmployeeId, command.MakeTab);

            return party.Id;
        }
    }
}
