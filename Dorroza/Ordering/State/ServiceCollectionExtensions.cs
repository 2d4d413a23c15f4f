/*
 * Registers the ordering state and its collaborators with the dependency injection container, all
 * as singletons. The state receives every registered IOrderingCommandHandler as an enumerable, and
 * the event processor is exposed under a second service type. Calculation, change and
 * order-processing services are registered after the handlers.
 */
using Dorroza.State;
using Dorroza.Ordering.State.Calculation;
using Dorroza.Ordering.State.Eventing;
using Dorroza.Ordering.State.Handlers;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Ordering.State;

public static class ServiceCollectionExtensions
{
	public static IServiceCollection AddOrderingState(this IServiceCollection services)
	{
		services.AddSingleton<IOrderingEventProcessor, OrderingEventProcessor>();

		// OrderingState's constructor takes IEnumerable<IOrderingCommandHandler>, which the
		// container fills with every handler registered below.
		services.AddSingleton<IOrderingState, OrderingState>();
		// The factory returns the IOrderingEventProcessor singleton, so IStateGovernor and
		// IOrderingEventProcessor resolve to the same instance; a plain type registration would
		// create a second one.
		services.AddSingleton<IStateGovernor>(i => i.GetRequiredService<IOrderingEventProcessor>());

		// Each handler is added under the same service type, so resolving
		// IEnumerable<IOrderingCommandHandler> yields all of them in this registration order,
		// while resolving a single IOrderingCommandHandler yields only the last one registered.
		// Handlers whose constructors take IServiceProvider receive the container's provider.
		services.AddSingleton<IOrderingCommandHandler, AddOrderToPartyCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, AddPaymentToOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, AddSurchargesToOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, CloseOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, CloseTableCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, CreateOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, DeleteItemsFromOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, DeleteModifiersFromOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, DeletePaymentsFromOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, DeleteSurchargesFromOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, HoldItemsOnOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, MakeOrderRefundCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, MoveItemsCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, NamePartyCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, NoSaleCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, OpenTableCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, OrderItemCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, OrderModifiersCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, PrintOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, RecombineItemOnOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, ReleaseItemsOnOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, ReopenOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, RepeatItemsOnOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, SendOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, SendPartyCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, SetMessageOnItemCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, SplitItemOnOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, StartBankCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, SubstituteModifiersCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, UpdateOwningDeviceOnBankCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, UpdateOwningDeviceOnPartyCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, UpdateCourseOnItemCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, UpdateDestinationOnOrderCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, UpdateItemAvailabilityCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, UpdateOrderTaxExemptCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, UpdateQuantityOnItemCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, UpdateQuantityOnModifierCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, UpdateSeatOnItemCommandHandler>();
		services.AddSingleton<IOrderingCommandHandler, VoidItemsFromOrderCommandHandler>();

		// These are calculation and processing services; as singletons, each resolves to one
		// shared instance per container.
		services.AddSingleton<IOrderCalculator, OrderCalculator>();
		services.AddSingleton<IOrderChangeApplier, OrderChangeApplier>();
		services.AddSingleton<IOrderChangeIdentifier, OrderChangeIdentifier>();
		services.AddSingleton<IOrderCloner, OrderCloner>();
		services.AddSingleton<IOrderCreator, OrderCreator>();
		services.AddSingleton<IOrderCommandProcessor, OrderCommandProcessor>();
		services.AddSingleton<IOrdersCommandProcessor, OrdersCommandProcessor>();
		// Only TotalCalculation is registered for IOrderCalculation here, so an
		// IEnumerable<IOrderCalculation> resolves to that single entry.
		services.AddSingleton<IOrderCalculation, TotalCalculation>();
		
		// Returns the same collection so that calls can be chained.
		return services;
	}
}
