/*
 * Returns a new list with the ignored items first, kept in input order, followed by the other
 * items ordered by Guest and then by Name.
 */
using Dorroza.State.Commands;

namespace Dorroza.State.Services.Tasks.OrderAddTask;
internal class ItemSorter : IItemSorter
{
    public List<NewItem> SortItems(List<NewItem> items)
    {
        var ignoredItems = items
            .Where(item => item.Ignored)
            .ToList();

        var orderedItems = items
            .Where(item => !item.Ignored)
            .OrderBy(item => item.Guest)
            .ThenBy(item => item.Name)
            .ToList();

        return [.. ignoredItems, .. orderedItems];
    }
}
