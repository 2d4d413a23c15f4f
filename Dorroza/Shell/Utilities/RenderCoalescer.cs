using Dorroza.Threading;

namespace Dorroza.Shell.Utilities;

/// <summary>
/// Collapses render requests so only one render runs at a time. Any number of requests made during
/// it produce exactly one more pass.
/// </summary>
internal sealed class RenderCoalescer : IRenderCoalescer
{
    private readonly IDebouncer _debouncer;
    private readonly Func<Task>  _renderAction;
    private readonly object      _lock = new object();

    private bool _pending;
    private bool _queued;
    private bool _disposed;

    public RenderCoalescer(Func<Task> renderAction, IDebouncerFactory debouncerFactory)
    {
        _renderAction = renderAction;
        _debouncer    = debouncerFactory.Create();
    }

    public void DebounceRender(int delay)
    {
        // This unlocked check only drops calls early. Dispose also clears _queued under the lock,
        // so a running loop stops after its current render.
        if (_disposed) return;

        _debouncer.Debounce(delay, RequestRender);
    }

    public void RequestRender()
    {
        if (_disposed) return;

        lock (_lock)
        {
            // If the UI is already busy rendering, just flag that we
            // need one more pass after it finishes and do nothing else!
            if (_pending)
            {
                _queued = true;
                return;
            }

            // We are the first in line! The UI is now officially "busy"
            _pending = true;
        }

        // Fire and forget the processing queue
        _ = ProcessQueueAsync();
    }

    public void Dispose()
    {
        lock (_lock)
        {
            if (_disposed) return;

            _disposed = true;
            _queued   = false;
        }
        // We can dispose the debouncer directly since we own it
        _debouncer.Dispose();
    }

    /// <summary>
    /// _pending is cleared under the same lock that reads _queued. A request arriving after that
    /// check therefore starts a new loop instead of being lost.
    /// </summary>
    private async Task ProcessQueueAsync()
    {
        bool shouldRunAgain;
        do
        {
            bool rendered = false;
            try
            {
                // Wait for Blazor to do its rendering stuff
                await _renderAction();
                rendered = true;
            }
            finally
            {
                lock (_lock)
                {
                    // Check if anything dared to knock on the door while we were busy
                    shouldRunAgain = rendered && !_disposed && _queued;
                    // Requests made during the next render set this flag again, so a burst of them
                    // costs one extra pass.
                    _queued        = false;

                    // If nothing was queued, the UI is finally free again!
                    if (!shouldRunAgain)
                    {
                        _pending = false;
                    }
                }
            }
        } while (shouldRunAgain);
    }
}
