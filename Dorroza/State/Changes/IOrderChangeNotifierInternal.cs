/*
 * Declares the internal hooks that report order lifecycle changes and extends the public notifier.
 * Every hook takes a timestamp and an int device.
 */
using System;

namespace Dorroza.State.Changes;

internal interface IOrderChangeNotifierInternal : IOrderChangeNotifier
{
    void NotifyCanceled(IOrder order, DateTimeOffset time, int device);
    void NotifyExpectedFinishTimeChanged(IOrder order, DateTimeOffset oldTime, DateTimeOffset newTime, DateTimeOffset time, int device);
    void NotifyFinished(IOrder order, DateTimeOffset time, int device);
    /// <summary>
    /// Unlike the other hooks, this one takes the internal order type and a timestamp named
    /// created.
    /// </summary>
    void NotifyFulfilled(IOrderInternal order, DateTimeOffset created, int device);
    void NotifyReady(IOrder order, DateTimeOffset time, int device);
    void NotifyReceived(IOrder order, DateTimeOffset time, int device);
    void NotifyReleased(IOrder order, DateTimeOffset time, int device);
    void NotifyStarted(IOrder order, DateTimeOffset time, int device);
    void NotifyUpdated(IOrder order, DateTimeOffset time, int device);
}
