/*
 * Plays the WorkReady sound each time the number of actionable queue items for type T rises from
 * zero to above zero. The count is recomputed whenever the queue service raises Changed.
 */
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Monitors;

public class ActionableSoundProvider<T> : ComponentBase, IDisposable
{
    [Inject] ISoundService SoundService { get; set; }
    [Inject] IActionableQueueItemsService<T> ActionableQueueItemsService { get; set; }

    /// <summary>
    /// The last seen count; it is seeded at initialization so items already present do not trigger
    /// a sound.
    /// </summary>
    int _count;

    protected override void OnInitialized()
    {
        _count = GetCount();
        ActionableQueueItemsService.Changed += OnChanged;
    }

    public void Dispose() =>
        ActionableQueueItemsService.Changed -= OnChanged;

    int GetCount() =>
        ActionableQueueItemsService.GetData().ActionableIds.Count;

    void OnChanged()
    {
        int count = GetCount();
        // A change from 0 to 2 items plays the sound; from 2 to 3 it does not, and the count must
        // drop back to 0 first.
        if (_count == 0 && count > 0)
        {
            SoundService.Trigger(Sound.WorkReady);
        }

        _count = count;
    }
}
