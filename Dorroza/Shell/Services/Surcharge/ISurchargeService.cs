using Dorroza.Ordering.State;

namespace Dorroza.Shell.Services.Surcharge;

/// <summary>
/// Decides which surcharges apply to an order. Declared from its callers: the members they call.
/// </summary>
public interface ISurchargeService
{
    int GetOrderSurchargeCount(Dorroza.Shell.TemporarySettings.Surcharge surcharge, IOrder order, ref List<Guid> orderItemIds);
    bool IsAutoAppliedSurchargeValidForOrder(Dorroza.Shell.TemporarySettings.Surcharge surcharge, IOrder order, DateOnly businessDate, List<Dorroza.Settings.Site.Destination> destinations);
}
