/*
 * Runs queued actions one at a time on a background worker. Dispatch adds an action to a
 * concurrent queue and wakes the worker, which drains the queue in ProcessAsync. The worker is
 * started in the constructor, so dispatching works as soon as the object exists. An action that
 * throws is logged and reported, and the remaining actions still run.
 */
using Dorroza.Logging;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;

namespace Dorroza.State;

internal class EventDispatcher : IEventDispatcher
{
    public EventDispatcher(IBackgrounderFactory backgrounderFactory,
                           ILogger<EventDispatcher> logger)
    {
        _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
        _logger = logger;

        _backgrounder.Start();
    }

    private readonly IBackgrounder _backgrounder;
    private readonly ILogger _logger;
    internal int QueueCount => _queue.Count;
    private readonly ConcurrentQueue<Action> _queue = new();

    public void Dispatch(Action value)
    {
        _queue.Enqueue(value);
        _backgrounder.Wake();
    }

    internal async Task<int> ProcessAsync(CancellationToken token)
    {
        // The loop stops when cancellation is requested or the queue is empty; anything left in
        // the queue waits for the next wake.
        while (!token.IsCancellationRequested &&
               _queue.TryDequeue(out var action))
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                _logger.LogAndReportError(ex,
                                          "Unexpected error dispatching state event.");
            }
        }

        return -1;
    }
}
