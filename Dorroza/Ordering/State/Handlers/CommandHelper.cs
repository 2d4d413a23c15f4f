/*
 * Shared helpers for command handlers: they fetch an entity from the ordering state and throw
 * CommandException when it is missing, create orders and attach them to parties, and seat parties
 * at tables. Each GetValid method casts the interface returned by the state to its concrete type
 * so that handlers can change it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorroza.State.Commands;

namespace Dorroza.Ordering.State.Handlers
{
	internal static class CommandHelper
	{
		/// <summary>
		/// Builds the order first, while party.Orders still holds only the earlier orders, because
		/// CreateOrder picks the owner from that count. It then registers the order with the state,
		/// which must implement IWritableOrderingState or the cast throws, and only then adds it to
		/// the party.
		/// </summary>
		public static Order AddOrderToParty(
			IOrderingState state,
			Party party,
			Guid commandEmployeeId,
			Guid commandOrderId,
			Guid commandDestinationId,
			DateTimeOffset commandCreatedTime,
			int commandOrderNumber,
			Guid areaId)
        {
			var order = CreateOrder(
				commandOrderId,
				commandOrderNumber,
				commandDestinationId,
				commandCreatedTime,
				commandEmployeeId,
				party,
				areaId);

			// When the party has exactly one order, that order is renamed "Order 1" before a
			// second order joins, so both carry numbered names.
			if (party.Orders.Count == 1)
			{
				party.Orders[0].UpdateName("Order 1");
			}

			((IWritableOrderingState)state).AddOrder(order);

			party.AddOrder(order);

			return order;
		}

		internal static Order CreateOrder(
			Guid orderId,
			int number,
			Guid destinationId,
			DateTimeOffset time,
			Guid employeeId,
			Party party,
			Guid areaId)
		{
			// Owner rule: the command's employee owns the order when the party has no orders yet,
			// or when the party has a non-null but empty TableIds list and is not a tab; otherwise
			// the order inherits the party's owner, which must then be set or Value throws.
			Guid? ownerEmployeeId;

			if ((party.Orders.Count < 1) || ((party.TableIds is not null) && (party.TableIds.Count < 1) && !party.IsTab))
			{
				ownerEmployeeId = employeeId;
			}
			else
			{
				ownerEmployeeId = party.OwnerEmployeeId;
			}

			return new Order(
				orderId,
				party.Id,
				number,
				$"Order {number}",
				destinationId,
				time,
				ownerEmployeeId.Value,
				areaId);
		}

		internal static Bank GetValidBank(Guid bankId, IOrderingState state)
        {
			var bank = state.GetBank(bankId);

			if (bank is null)
            {
				throw new CommandException("Bank not found.");
            }

			return (Bank)bank;
        }

		internal static CashDrawer GetValidCashDrawer(Guid cashDrawerId, IOrderingState state)
        {
			var cashDrawer = state.GetCashDrawer(cashDrawerId);

			if (cashDrawer is null)
            {
				throw new CommandException("Cash Drawer not found.");
            }

			return (CashDrawer)cashDrawer;
        }

		internal static Employee GetValidEmployee(Guid employeeId, IOrderingState state)
        {
			var employee = state.GetEmployee(employeeId);

			if (employee is null)
            {
				throw new CommandException("Employee not found.");
            }

			return (Employee)employee;
        }

		internal static Item GetValidItem(Guid itemId, IOrderingState state)
        {
			var item = state.GetItem(itemId);

			if (item is null)
            {
				throw new CommandException("Item state not found.");
            }

			return (Item)item;
        }

		internal static Order GetValidOrder(Guid orderId, IOrderingState state)
		{
			var order = state.GetOrder(orderId);

			if (order is null)
			{
				throw new CommandException("Order does not exist.");
			}

			return (Order)order;
		}

		/// <summary>
		/// Looks the item up on the given order rather than in the ordering state.
		/// </summary>
		internal static OrderItem GetValidOrderItem(Guid orderItemId, IOrder order)
        {
			var orderItem = order.GetItem(orderItemId);

			if (orderItem is null)
            {
				throw new CommandException("Item not found on order.");
            }

			return (OrderItem)orderItem;
        }

		internal static Party GetValidParty(Guid partyId, IOrderingState state)
        {
			var party = state.GetParty(partyId);

			if (party is null)
            {
				throw new CommandException("Party not found.");
            }

			return (Party)party;
        }

		internal static Queue GetValidQueue(Guid queueId, IOrderingState state)
        {
			var queue = state.GetQueue(queueId);

			if (queue is null)
            {
				throw new CommandException("Queue does not exist.");
            }

			return (Queue)queue;
        }

		internal static Table GetValidTable(Guid tableId, IOrderingState state)
        {
			var table = state.GetTable(tableId);

			if (table is null)
			{
				throw new CommandException("Table not found");
			}

			return (Table)table;
		}

		internal static Till GetValidTill(Guid tillId, IOrderingState state)
        {
			var till = state.GetTill(tillId);

			if (till is null)
            {
				throw new CommandException("Till not found.");
            }

			return (Till)till;
        }

		/// <summary>
		/// Seating is idempotent for the same party: if the table is already seated by partyId
		/// nothing changes, while a table seated by another party fails with CommandException.
		/// </summary>
		internal static void SeatPartyAtTable(Guid tableId, Guid partyId, IOrderingState state)
        {
			var table = GetValidTable(tableId, state);

			if (table.Status == TableStatus.Seated)
            {
				if (table.CurrentPartyId == partyId)
                {
					return;
                }
				else
                {
					throw new CommandException("Table already seated.");
                }
            }

			table.SeatParty(partyId);
		}
	}
}
