using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

/// <summary>
/// Runs each scheduled action on a timer of its own; a cancelled or finished task releases its
/// timer.
/// </summary>
internal sealed class ActionScheduler : IActionScheduler, IAsyncDisposable
{
    private readonly ConcurrentDictionary<Guid, Timer> _timers = new();
    private readonly ILogger<ActionScheduler> _logger;

    public ActionScheduler(ILogger<ActionScheduler> logger)
    {
        _logger = logger;
    }

    public void Cancel(Guid? id)
    {
        if (id.HasValue && _timers.TryRemove(id.Value, out Timer? timer))
            timer.Dispose();
    }

    public async ValueTask DisposeAsync()
    {
        foreach (Guid id in _timers.Keys)
        {
            if (_timers.TryRemove(id, out Timer? timer))
                await timer.DisposeAsync();
        }
    }

    /// <summary>
    /// A time already past runs the action at once.
    /// </summary>
    public Guid? RunAt(DateTimeOffset time, Action action) =>
        RunIn(time - DateTimeOffset.UtcNow, action);

    public Guid? RunIn(TimeSpan delay, Action action)
    {
        var id = Guid.NewGuid();
        var timer = new Timer(_ =>
        {
            // Removed before running, so only a task still scheduled runs.
            if (_timers.TryRemove(id, out Timer? own))
            {
                own.Dispose();
                Run(action);
            }
        });

        _timers[id] = timer;
        timer.Change(delay < TimeSpan.Zero ? TimeSpan.Zero : delay, Timeout.InfiniteTimeSpan);
        return id;
    }

    public Guid RunEverySecond(Action action)
    {
        var id = Guid.NewGuid();
        var timer = new Timer(_ => Run(action));
        _timers[id] = timer;
        timer.Change(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        return id;
    }

    private void Run(Action action)
    {
        try
        {
            action();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Scheduled action failed");
        }
    }
}
