/*
 * Declares the lookups button handlers use to fetch and check their working context: employee,
 * bank, area, destination, queue, party, order, target item, tenders and item stock.
 */
using Dorroza.Ordering.State;
using Dorroza.Settings.Site;
using Dorroza.Shell.Models.OrderViews;
using Dorroza.Shell.TemporarySettings;
using Dorroza.Ordering.Settings.Site;
using Queue = Dorroza.Ordering.Settings.Site.Queue;

namespace Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers {
    /// <summary>
    /// Bit flags combined with | for GetWorkingItem; in ValidationHelper, Single rejects more than
    /// one target item and IncludeItemWhenModifierSelected also targets the items that own selected
    /// modifiers.
    /// </summary>
    [Flags]
    public enum TargetItemOptions {
        None = 0,
        Single = 1,
        ApplicableComponent = 2,
        IncludeItemWhenModifierSelected = 4,
    }

    public interface IValidationHelper {
        Area GetArea();

        Task<IBank> GetBankAsync(IEmployee employee);

        Task<Tender> GetCashTenderAsync();

        Settings.Site.Destination GetDestination();

        IEmployee GetEmployee();

        IOrder GetOrder(bool mustHaveItems = false, bool mustBeOpen = true);

        IParty GetParty(bool mustBeOpen = false);

        PartyView GetPartyView(bool requiresOpenOrders = false);

        Queue GetQueue();

        Task<Tender> GetTenderAsync(Guid tenderId);

        IOrderItem GetWorkingItem(TargetItemOptions options = TargetItemOptions.None);

        bool IsItemAvailable(Guid itemId, int quantity);
    }
}
