/*
 * Contract that takes a list of new items and returns them as a sorted list.
 */
#nullable enable
namespace Dorroza.State.Services.Tasks.OrderAddTask;

internal interface IItemSorter
{
    List<NewItem> SortItems(List<NewItem> items);
}
