using Dorroza.Shell.Models.OrderViews;

namespace Dorroza.Shell.Services.UI;

/// <summary>
/// The current party, order and entry values of the ordering screens. Declared from its callers: the members they call.
/// </summary>
public interface IOrderingUIState
{
    Guid? CurrentQueueId { get; set; }
    Guid? LastOrderItemId { get; set; }
    Guid? ModifierCodeId { get; set; }
    Guid? PartyQueueId { get; set; }
    int Quantity { get; set; }
    byte? Seat { get; set; }
    bool ShowServiceDetails { get; set; }
    event EventHandler<CurrentOrderChangedEventArgs> CurrentOrderChanged;
    event EventHandler<CurrentOrderUpdatedEventArgs> CurrentOrderUpdated;
    event EventHandler<CurrentPartyChangedEventArgs> CurrentPartyChanged;
    event EventHandler<CurrentPartyUpdatedEventArgs> CurrentPartyUpdated;
    event EventHandler<UIUpdatedEventArgs> UIUpdated;
    OrderView GetCurrentOrderView();
    PartyView GetCurrentPartyView();
}
