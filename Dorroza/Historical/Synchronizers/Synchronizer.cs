namespace Dorroza.Historical.Synchronizers;

/// <summary>
///     Base class for all synchrinizers that is used to automate push to the server all historical data changed
///     since the last push.
/// </summary>
/// <remarks>
///     <para>
///         Synchronizer looks at the data synchronization timestamp - the timestamp that is set every time the
///         item is changed. Synchronizer "remembers" the last push time (the timestamp of the most recent push
///         completed with the previous synchronizer execution).
///     </para>
///     <para>
///         In order to avoid the race conditions Synchronizer rewinds the timestamp by the value of
///         <see cref="LastPushedRewindSeconds"/> seconds.
///     </para>
/// </remarks>
internal abstract class Synchronizer :
    ISynchronizer
{
    /// <summary>
    ///     Seconds that are subtracted from the last push timestamp to avoid race conditions when pushing them.
    /// </summary>
    internal const int LastPushedRewindSeconds = 60;

    /// <summary>
    /// Guards _loaded and _lastPushed. The lock is never held across an await, because the push and
    /// the load happen outside it.
    /// </summary>
    private readonly Lock _lockObject = new();

    /// <summary>
    ///     Stores the timestamp of the most recent push on the previous run.
    /// </summary>
    private DateTimeOffset? _lastPushed;

    /// <summary>
    ///     Indicates whether last known push timestamp was loaded from the peer.
    /// </summary>
    private bool _loaded;

    /// <inheritdoc/>
    public abstract SynchronizerType SynchronizerType { get; }

    /// <inheritdoc/>
    public DateTimeOffset? CachedLastPushed
    {
        get { return _lastPushed; }
    }

    /// <inheritdoc/>
    public DateTimeOffset? NextDue { get; set; }

    /// <inheritdoc/>
    public void Reset()
    {
        // Clears only the loaded flag, which forces the next run to fetch the last push from the
        // server again. The cached value stays until that fetch replaces it.
        using (_lockObject.EnterScope())
        {
            _loaded = false;
        }
    }

    /// <inheritdoc/>
    public async Task SynchronizeAsync(CancellationToken cancellationToken)
    {
        var lastPushed = await EnsureLoadedAsync(cancellationToken);

        lastPushed = await PushAsync(lastPushed, cancellationToken);
        // A null result means nothing was pushed, so the previous cached value stays. It is not
        // stored again with a rewind.
        if (lastPushed.HasValue)
        {
            using (_lockObject.EnterScope())
            {
                _lastPushed = lastPushed;
            }
        }
    }

    /// <summary>
    ///     Asynchronously fetches the last push timestamp from the peer.
    /// </summary>
    /// <param name="cancellationToken">Used to cancel current operation.</param>
    /// <returns>
    ///     The timestamp of the last push (if any).
    /// </returns>
    protected abstract Task<DateTimeOffset?> GetLastPushedAsync(CancellationToken cancellationToken);

    /// <summary>
    ///     Pushes all the items that were changed since <paramref name="lastPushed"/>.
    /// </summary>
    /// <param name="lastPushed">
    ///     The timestamp of the last push. <c>null</c> if no push has ever happened.
    /// </param>
    /// <param name="cancellationToken">Used to cancel current operation.</param>
    /// <returns>The timestamp of the most recent pushed item.</returns>
    protected abstract Task<DateTimeOffset?> PushAsync(DateTimeOffset? lastPushed, CancellationToken cancellationToken);

    /// <summary>
    /// The rewind applies to the value handed to PushAsync. The cached _lastPushed keeps the
    /// unrewound time. For example, a server value of 12:00:30 is cached as 12:00:30 and used as
    /// 11:59:30 on this run.
    /// </summary>
    private async Task<DateTimeOffset?> EnsureLoadedAsync(CancellationToken cancellationToken)
    {
        // Check whether the value was already loaded.
        using (_lockObject.EnterScope())
        {
            if (_loaded)
            {
                // On later runs the cached value is returned with the same rewind as the first load
                // after a reset.
                return _lastPushed?.AddSeconds(-LastPushedRewindSeconds);
            }
        }

        // Load the value
        var lastPushed = await GetLastPushedAsync(cancellationToken);

        // Update last pushed value with the loaded one.
        using (_lockObject.EnterScope())
        {
            // If the load throws, _loaded stays false and the next run tries the fetch again.
            _loaded = true;
            _lastPushed = lastPushed;
            if (lastPushed.HasValue)
            {
                lastPushed = lastPushed.Value.AddSeconds(-LastPushedRewindSeconds);
            }

            return lastPushed;
        }
    }
}
