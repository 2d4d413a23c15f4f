/*
 * Base class for the released-items list. It serves Virtualize with slices of the provider's
 * records and refreshes them when the provider reports changes. Adds and updates go through a
 * debouncer using DebounceDelay, and are ignored during a 2000 ms animation window. Removals and
 * disappearing cards restart that window and schedule a refresh through a second debouncer after
 * 2000 ms. Each refresh path ends in UpdateAsync, which recomputes _hasItems, refreshes Virtualize
 * and re-renders.
 */
using Dorroza.Shell.Components;
using Dorroza.Shell.Stations.Make.Providers;
using Dorroza.State;
using Dorroza.Threading;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web.Virtualization;

namespace Dorroza.Shell.Stations.Make.Released;

public class ReleasedCardsBase : BaseComponent
{
    /// <summary>
    /// Assigned outside this class. UpdateAsync skips the data refresh while it is still null.
    /// </summary>
    internal Virtualize<IMakeItem> _virtualizeRef;
    /// <summary>
    /// Time of the last removal or disappearance. IsAnimating treats the 2000 ms that follow as the
    /// animation window, and null means no window.
    /// </summary>
    private DateTimeOffset? _lastAnimationUtc;
    internal bool _hasItems;

    [Inject]
    private IMakeItemsReleasedProvider MakeItemsReleasedProvider { get; set; }

    [Inject]
    private IDebouncerFactory DebouncerFactory { get; set; }

    private IDebouncer _animationDebouncer;
    private IDebouncer _debouncer;

    /// <summary>
    /// Records are fetched fresh on each call. For example, with 10 records, StartIndex 8 and Count
    /// 5, actualCount is min(5, 10 - 8) = 2, so records 8 and 9 are returned with total 10.
    /// StartIndex 10 or Count 0 returns an empty array, still with total 10.
    /// </summary>
    internal ValueTask<ItemsProviderResult<IMakeItem>> GetVirtualizeItems(
        ItemsProviderRequest request)
    {
        var records = MakeItemsReleasedProvider.GetRecords();

        int totalCount = records.Count;

        if (request.StartIndex >= totalCount ||
            request.Count <= 0)
        {
            return ValueTask.FromResult(
                new ItemsProviderResult<IMakeItem>(
                    Array.Empty<IMakeItem>(),
                    totalCount));
        }

        int actualCount =
            Math.Min(
                request.Count,
                totalCount - request.StartIndex);

        return ValueTask.FromResult(
            new ItemsProviderResult<IMakeItem>(
                records.GetRange(
                    request.StartIndex,
                    actualCount),
                totalCount));
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // The debouncers are created before subscribing, so no handler can run against a null
        // debouncer.
        _debouncer = DebouncerFactory.Create();
        _animationDebouncer = DebouncerFactory.Create();
        MakeItemsReleasedProvider.Added += OnAdded;
        MakeItemsReleasedProvider.Updated += OnUpdated;
        MakeItemsReleasedProvider.Removed += OnRemoved;
        _hasItems =  MakeItemsReleasedProvider.Count > 0;

    }

    public override void Dispose()
    {
        MakeItemsReleasedProvider.Added -= OnAdded;
        MakeItemsReleasedProvider.Updated -= OnUpdated;
        MakeItemsReleasedProvider.Removed -= OnRemoved;
        _animationDebouncer.Dispose();
        _debouncer.Dispose();

        base.Dispose();
    }

    /// <summary>
    /// For example, a last animation at 12:00:00.000 gives true until 12:00:02.000. A null
    /// timestamp gives false.
    /// </summary>
    private bool IsAnimating()
    {
        var endUtc = _lastAnimationUtc?.AddMilliseconds(2000);
        var nowUtc = DateTimeOffset.UtcNow;

        return endUtc.HasValue && endUtc.GetValueOrDefault() > nowUtc;
    }

    /// <summary>
    /// During the window, adds are not scheduled. They still appear when the pending animation
    /// refresh runs, because UpdateAsync re-reads all records.
    /// </summary>
    private void OnAdded(IMakeItem makeItem)
    {
        if (!IsAnimating())
        {
            _debouncer.Debounce(
                this.DebounceDelay,
                () => InvokeAsync(UpdateAsync)
            );
        }
    }

    /// <summary>
    /// Each call restarts the 2000 ms window through _lastAnimationUtc, so further adds and updates
    /// stay suppressed until it passes.
    /// </summary>
    protected Task OnDisappearing()
    {
        this._lastAnimationUtc = DateTimeOffset.UtcNow;
        _animationDebouncer.Debounce(
            2000,
            () => InvokeAsync(UpdateAsync)
        );

        return Task.CompletedTask;
    }

    protected void OnRemoved(IMakeItem makeItem)
    {
        this._lastAnimationUtc = DateTimeOffset.UtcNow;

        _animationDebouncer.Debounce(
            2000,
            () => InvokeAsync(UpdateAsync)
        );
    }

    private void OnRecalled(IMakeItem makeItem)
    {
        InvokeAsync(UpdateAsync);
    }

    private void OnUpdated()
    {
        if (!IsAnimating())
        {
            _debouncer.Debounce(
                this.DebounceDelay,
                () => InvokeAsync(UpdateAsync)
            );
        }
    }

    /// <summary>
    /// _hasItems is set before rendering so the render sees the current count. RefreshDataAsync
    /// makes Virtualize call GetVirtualizeItems again.
    /// </summary>
    private async Task UpdateAsync()
    {
        this._hasItems = MakeItemsReleasedProvider.Count > 0;
        if (_virtualizeRef is not null)
        {
            await _virtualizeRef.RefreshDataAsync();
        }
        ReRender();
    }
}
