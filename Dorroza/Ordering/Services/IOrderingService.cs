namespace Dorroza.Ordering.Services;

/// <summary>
/// The point of sale's ordering service: the changes a user makes to parties, orders and banks. Declared from its callers: the members they call.
/// </summary>
public interface IOrderingService
{
    Task AddOrderToPartyAsync(AddOrderToParty request);
    Task AddPaymentToOrderAsync(AddPaymentToOrder request);
    Task AddSurchargesToOrderAsync(AddSurchargesToOrder request);
    Task CloseOrderAsync(CloseOrder request);
    Task CloseTableAsync(CloseTable request);
    Task CreateOrderAsync(NewOrder request);
    Task DeleteItemsFromOrderAsync(DeleteItemsFromOrder request);
    Task DeleteModifiersFromOrderAsync(DeleteModifiersFromOrder request);
    Task DeletePaymentsFromOrderAsync(DeletePaymentsFromOrder request);
    Task DeleteSurchargesFromOrderAsync(DeleteSurchargesFromOrder request);
    Task HoldItemsOnOrderAsync(HoldItemsOnOrder request);
    Task MakeOrderRefundAsync(MakeOrderRefund request);
    Task MoveItemsAsync(MoveItems request);
    Task MovePartyAsync(MoveParty request);
    Task NamePartyAsync(NameParty request);
    Task NoSaleAsync(NoSale request);
    Task OpenTableAsync(OpenTable request);
    Task OrderItemAsync(NewOrderItem request);
    Task OrderModifiersAsync(OrderModifiers request);
    Task PrintOrderAsync(PrintOrder request);
    Task RecombineItemOnOrderAsync(RecombineItemOnOrder request);
    Task ReleaseItemsOnOrderAsync(ReleaseItemsOnOrder request);
    Task RepeatItemsOnOrderAsync(RepeatItemsOnOrder request);
    Task SendOrderAsync(SendOrder request);
    Task SendPartyAsync(SendParty request);
    Task SetMessageOnItemAsync(SetMessageOnItem request);
    Task SplitItemOnOrderAsync(SplitItemOnOrder request);
    Task StartBankAsync(StartBank request);
    Task SubstituteModifiersAsync(SubstituteModifiers request);
    Task UpdateCourseOnItemAsync(UpdateCourseOnItem request);
    Task UpdateDestinationOnOrderAsync(UpdateDestinationOnOrder request);
    Task UpdateItemAvailabilityAsync(UpdateItemAvailability request);
    Task UpdateOrderTaxExemptAsync(UpdateOrderTaxExempt request);
    Task UpdateQuantityOnItemAsync(UpdateQuantityOnItem request);
    Task UpdateQuantityOnModifierAsync(UpdateQuantityOnModifier request);
    Task UpdateSeatOnItemAsync(UpdateSeatOnItem request);
    Task VoidItemsFromOrderAsync(VoidItemsFromOrder request);
}
