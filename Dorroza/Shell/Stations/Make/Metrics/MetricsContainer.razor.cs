/*
 * Listens to the station's make queue and marks the metrics stale whenever the queue or any item
 * changes. Each change increments a refresh counter and asks for a debounced re-render. Dispose
 * removes exactly the handlers added in OnInitialized before handing off to the base class.
 */
using Dorroza.Shell.Components;
using Dorroza.State;
namespace Dorroza.Shell.Stations.Make.Metrics;

public partial class MetricsContainer : BaseComponent
{
    [Parameter]
    public int Station { get; set; }

    [Parameter]
    public bool Divider { get; set; }

    private IMakeQueue _queue;
    private long _metricsRefreshToken;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // The queue reference is kept in a field so Dispose can unsubscribe from the same
        // instance.
        _queue = State.GetMakeQueue(Station, true);

        _queue.QueueChanged += OnQueueChanged;
        _queue.ItemCanceled += OnQueueItemChanged;
        _queue.ItemFinished += OnQueueItemChanged;
        _queue.ItemReleased += OnQueueItemChanged;
        _queue.ItemStarted += OnQueueItemChanged;
    }

    /// <summary>
    /// The handlers are removed before base disposal so that queue events cannot reach a disposed
    /// component.
    /// </summary>
    public override void Dispose()
    {
        _queue.QueueChanged -= OnQueueChanged;
        _queue.ItemCanceled -= OnQueueItemChanged;
        _queue.ItemFinished -= OnQueueItemChanged;
        _queue.ItemReleased -= OnQueueItemChanged;
        _queue.ItemStarted -= OnQueueItemChanged;

        base.Dispose();
    }

    private void OnQueueChanged(CollectionChangeType changeType, IMakeItem makeItem)
    {
        // Queue changes that carry a finished item are skipped, but finishing an item still
        // refreshes the metrics through ItemFinished.
        if (makeItem.IsFinished)
        {
            return;
        }

        Refresh();
    }

    private void OnQueueItemChanged(IMakeItem makeItem)
    {
        Refresh();
    }

    private void Refresh()
    {
        // The counter is incremented rather than set, so every change gives a new value even when
        // several arrive before the debounced render.
        _metricsRefreshToken++;
        ReRenderDebounced();
    }
}
