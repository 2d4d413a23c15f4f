/*
 * Shows what a make station displays when no released item is waiting to start. If the station is
 * at capacity, it shows a capacity notice. Otherwise it shows a countdown to the next expected
 * release, or a plain no-items notice when no release is expected. The at-capacity flag is set in
 * OnInitialized. Update recomputes it whenever the station's capacity override, the capacity
 * settings, the capacity schedule, the backlog cache or a queue item's status changes. Dispose
 * detaches every handler that OnInitialized attaches, so OnInitialized must run before Dispose.
 */
using Dorroza.Settings.Site;
using Dorroza.Shell.Components;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Providers;
using Dorroza.Shell.Stations.Make.Providers;
using Dorroza.Shell.Stations.Make.Services;
using Dorroza.State;
using Dorroza.State.Changes;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Stations.Make.Released;

public class NoItemsToStart : BaseComponent
{
    private IStation? _station;
    private IMakeQueueBacklogCache? _makeQueueBacklogCache;
    private IMakeQueue? _queue;
    /// <summary>
    /// Cached result of IsAtCapacity. Rendering reads this flag instead of querying capacity on
    /// each pass, and OnQueueItemStatusChanged uses it to decide which status changes are worth a
    /// recheck.
    /// </summary>
    private bool _atCapacity;

    [Inject]
    private ICurrentMakeStation CurrentMakeStation { get; set; } = default!;

    [Inject]
    private IMakeQueueBacklogCacheProvider MakeQueueBacklogCacheProvider { get; set; } = default!;

    [Inject]
    private IOrderChangeNotifier OrderChangeNotifier { get; set; } = default!;

    [Inject]
    private ICurrentCapacityProvider CurrentCapacityProvider { get; set; } = default!;


    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Capacity wins: when the station is full, the next release time is not shown even if the
        // cache has one.
        if (_atCapacity)
        {
            __builder.AddContent(0, Resources.StationAtCapacity);
        }
        else
        {
            // A value here means the cache expects a release, and the Countdown runs toward that
            // time. No value falls through to the plain no-items text.
            var nextExpectedReleaseTime = _makeQueueBacklogCache.GetNextExpectedReleaseTime();

            if (nextExpectedReleaseTime.HasValue)
            {
                __builder.OpenElement(1, "span");

                __builder.AddContent(2, Resources.NextItem);

                __builder.CloseElement();

                __builder.AddMarkupContent(3, "\n        ");

                __builder.OpenComponent<Countdown>(4);
                __builder.AddComponentParameter(5, "End", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(nextExpectedReleaseTime.Value));
                __builder.CloseComponent();
            }
            else
            {
                __builder.AddContent(6, Resources.NoItemsToStart);
            }
        }
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // The queue is created if missing. The handler attached to it below, and its
        // removal in Dispose, assume it is present.
        _queue = State.GetMakeQueue(CurrentStation.Settings.Number, createIfMissing: true);

        _station = State.GetStation(CurrentStation.Settings.Number);

        _makeQueueBacklogCache = MakeQueueBacklogCacheProvider.Get(CurrentStation.Settings.Number);

        if (_station is not null)
        {
            _station.CapacityOverrideChanged += Station_CapacityOverrideChanged;
        }

        SettingsService.CapacityChanged += OnSettingsChanged;

        SettingsService.CapacityScheduleChanged += OnSettingsChanged;

        _makeQueueBacklogCache.Changed += OnBacklogCacheChanged;

        _queue.ItemStatusChanged += OnQueueItemStatusChanged;

        // Sets the flag before the first render, so the correct branch shows before any event
        // arrives.
        _atCapacity = IsAtCapacity();
    }

    public override void Dispose()
    {
        if (_station is not null)
        {
            _station.CapacityOverrideChanged -= Station_CapacityOverrideChanged;
        }
        
        // OnSettingsChanged is attached to two separate events, so each one needs its own removal.
        SettingsService.CapacityChanged -= OnSettingsChanged;

        SettingsService.CapacityScheduleChanged -= OnSettingsChanged;

        _makeQueueBacklogCache.Changed -= OnBacklogCacheChanged;

        _queue.ItemStatusChanged -= OnQueueItemStatusChanged;

        base.Dispose();
    }

    /// <summary>
    /// At capacity, only a finish can bring the in-progress count below capacity. Below capacity,
    /// only a start can raise the count to capacity. Any other status change is ignored and causes
    /// no re-render. For example, with capacity 3 and 3 items in progress, one item finishing makes
    /// Update compute 2 &gt;= 3 as false, and the view switches to the countdown or the no-items
    /// text.
    /// </summary>
    private void OnQueueItemStatusChanged(IMakeItem item, Status status)
    {
        if (_atCapacity)
        {
            // Check to see if we should stop being at capacity
            if (status == Status.Finished)
            {
                Update();
            }
        }
        else
        {
            // Only things that would cause us to be at capacity
            if (status == Status.InProgress)
            {
                Update();
            }
        }
    }

    private void OnBacklogCacheChanged()
    {
        Update();
    }

    private void Station_CapacityOverrideChanged()
    {
        Update();
    }

    /// <summary>
    /// The station number carried by the event is ignored, so any capacity change triggers a
    /// recheck.
    /// </summary>
    private void OnSettingsChanged(int number)
    {
        Update();
    }

    private void Update()
    {
        _atCapacity = IsAtCapacity();

        ReRenderDebounced();
    }

    /// <summary>
    /// Compares the current make station's in-progress count with the capacity looked up for this
    /// station's number. With capacity 2, a count of 2 or more returns true and a count of 1
    /// returns false.
    /// </summary>
    private bool IsAtCapacity()
    {
        var capacity = CurrentCapacityProvider.GetCapacity(CurrentStation.Settings.Number);

        if (CurrentMakeStation.Queue.InProgressCount >= capacity)
        {
            return true;
        }

        return false;
    }
}
