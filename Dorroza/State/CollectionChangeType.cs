/*
 * Tells whether a collection change added or removed an item.
 */
namespace Dorroza.State;

public enum CollectionChangeType
{
    ItemAdded,
    ItemRemoved,
}
