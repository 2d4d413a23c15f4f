namespace Dorroza.Shell.Services;

/// <summary>
/// The ids of a station's queue items, and of those among them that need action.
/// </summary>
internal interface IActionableQueueItemsService<T>
{
    event Action? Changed;

    (IReadOnlyList<Guid> AllIds, IReadOnlyList<Guid> ActionableIds) GetData();
}
