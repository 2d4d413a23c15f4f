using Dorroza.Ordering.State;
using ICashDrawer = Dorroza.Plugins.CashDrawer.ICashDrawer;

namespace Dorroza.Shell.Services.Printing;

/// <summary>
/// Prints orders and opens cash drawers through the printers. Declared from its callers: the members they call.
/// </summary>
public interface IPrintingService
{
    ICashDrawer GetCashDrawer(Guid id);
    Task<bool> PrintOrderAsync(IParty party, IOrder order);
}
