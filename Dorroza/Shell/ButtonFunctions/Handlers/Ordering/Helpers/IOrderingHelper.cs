/*
 * Declares async order operations: deleting items, opening a named tab, ordering an item with
 * price, quantity, optional seat and course, and recombining a split item, each returning success.
 */
using Dorroza.Shell.TemporarySettings;

namespace Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers {
    public interface IOrderingHelper {
        Task<bool> DeleteItems(Guid orderId, List<Guid> itemsToDelete, bool includesSentItems);
        Task<bool> NewTabAsync(Guid orderId, string tabName);
        Task<bool> OrderItemAsync(Guid orderId, Item item, decimal price, int quantity, byte? seat, Guid? courseId);
        Task<bool> RecombineItem(Guid partyId, Guid orderId, Guid orderItemId);
    }
}
