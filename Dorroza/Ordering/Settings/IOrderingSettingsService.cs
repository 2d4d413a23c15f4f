namespace Dorroza.Ordering.Settings;

/// <summary>
/// The ordering settings of the site. Declared from its callers: the members they call.
/// </summary>
public interface IOrderingSettingsService
{
    void AddItem(Item item);
    Device GetDevice(byte id);
    Site.Queue GetQueue(Guid id);
    IReadOnlyList<Site.Queue> GetQueues();
    Site.RefundReason GetRefundReason(Guid id);
    IReadOnlyList<Site.RefundReason> GetRefundReasons();
    Site.VoidReason GetVoidReason(Guid id);
    IReadOnlyList<Site.VoidReason> GetVoidReasons();
}
