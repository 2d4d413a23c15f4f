using Dorroza.Ordering.State;

namespace Dorroza.Ordering.User;

/// <summary>
/// The user's order changed from one to another. Declared from its callers: the members they use.
/// </summary>
public class CurrentOrderChangedEventArgs : EventArgs
{
    public IOrder? NewOrder { get; set; }
    public IOrder? OldOrder { get; set; }
}
