using Dorroza.Ordering.State;
using Dorroza.Shell.Models.OrderViews;

namespace Dorroza.Shell.Services.Views;

/// <summary>
/// Maps parties and orders to their views. Declared from its callers: the members they call.
/// </summary>
public interface IOrderViewService
{
    OrderView MapToOrderView(IOrder order);
    OrderView MapToOrderView(IOrder order, OrderView selectionsFromOrderView);
    PartyView MapToPartyView(IParty party);
}
