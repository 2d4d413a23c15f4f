/*
 * Turns order lifecycle calls into typed change objects and raises the matching event through an
 * injected dispatcher. Each Notify method packs its arguments into an OrderChange, or an
 * OrderTimeChange for expected-finish changes. It then passes that object and its event to
 * RaiseEvent. When an event has no subscribers, nothing reaches the dispatcher. Otherwise the
 * handler call is wrapped in a closure and handed to the dispatcher, which decides when it runs.
 */
namespace Dorroza.State.Changes;

using Dorroza.State;
using System;

internal class OrderChangeNotifier : IOrderChangeNotifierInternal
{
    private readonly IEventDispatcher _eventDispatcher;

    public OrderChangeNotifier(IEventDispatcher eventDispatcher) =>
        _eventDispatcher = eventDispatcher;

    public event Action<OrderChange>? Canceled;

    public event Action<OrderTimeChange>? ExpectedFinishTimeChanged;

    public event Action<OrderChange>? Finished;

    public event Action<OrderChange>? Fulfilled;

    public event Action<OrderChange>? Ready;

    public event Action<OrderChange>? Received;

    public event Action<OrderChange>? Released;

    public event Action<OrderChange>? Started;

    public event Action<OrderChange>? Updated;

    public void NotifyCanceled(IOrder order, DateTimeOffset time, int device)
    {
        var change = new OrderChange(order, time, device);

        RaiseEvent(Canceled, change);
    }

    public void NotifyExpectedFinishTimeChanged(IOrder order, DateTimeOffset oldTime, DateTimeOffset newTime, DateTimeOffset time, int device)
    {
        var change = new OrderTimeChange(order, oldTime, newTime, time, device);

        RaiseEvent(ExpectedFinishTimeChanged, change);
    }

    public void NotifyFinished(IOrder order, DateTimeOffset time, int device)
    {
        var change = new OrderChange(order, time, device);

        RaiseEvent(Finished, change);
    }

    /// <summary>
    /// The Fulfilled change uses the created argument as its Time.
    /// </summary>
    public void NotifyFulfilled(IOrderInternal order, DateTimeOffset created, int device)
    {
        var change = new OrderChange(order, created, device);

        RaiseEvent(Fulfilled, change);
    }

    public void NotifyReady(IOrder order, DateTimeOffset time, int device)
    {
        var change = new OrderChange(order, time, device);

        RaiseEvent(Ready, change);
    }

    public void NotifyReceived(IOrder order, DateTimeOffset time, int device)
    {
        var change = new OrderChange(order, time, device);

        RaiseEvent(Received, change);
    }

    public void NotifyReleased(IOrder order, DateTimeOffset time, int device)
    {
        var change = new OrderChange(order, time, device);

        RaiseEvent(Released, change);
    }

    public void NotifyStarted(IOrder order, DateTimeOffset time, int device)
    {
        var change = new OrderChange(order, time, device);

        RaiseEvent(Started, change);
    }

    public void NotifyUpdated(IOrder order, DateTimeOffset time, int device)
    {
        var change = new OrderChange(order, time, device);

        RaiseEvent(Updated, change);
    }

    private void RaiseEvent<T>(Action<T>? @event, T data)
    {
        if (@event is not null)
        {
            // The delegate is captured as it was passed in, so handlers added or removed after
            // this call do not change who receives this change. Every handler in that captured
            // multicast list is invoked within one dispatched action.
            _eventDispatcher.Dispatch(() => @event(data));
        }
    }
}
