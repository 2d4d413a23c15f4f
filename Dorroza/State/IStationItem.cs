namespace Dorroza.State;

#nullable enable

/// <summary>
/// Item that lives at a station. Station can differ from OriginalStation after the item is moved.
/// </summary>
public interface IStationItem
{
    /// <summary>
    /// Order item the station item works upon.
    /// </summary>
    IOrderItem OrderItem { get; }

    /// <summary>
    /// Station where the item was originally released.
    /// </summary>
    int OriginalStation { get; }

    /// <summary>
    /// Station the item is currently at.
    /// </summary>
    int Station { get; }
}
