/*
 * Signals that an item is already released, and keeps that item's id both in the message and in
 * ItemId.
 */
namespace Dorroza.State.Services;

public class AlreadyReleasedException : StateException
{
    public AlreadyReleasedException(Guid itemId) : base($"Item {itemId} is already released.")
    {
        ItemId = itemId;
    }

    public Guid ItemId { get;  }
}
