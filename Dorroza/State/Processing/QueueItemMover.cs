/*
 * Moves unfinished work from one station's queue to another's, and moves it back. Move and Restore
 * both call Process, which picks an expo, fulfillment or make path from the source station's type.
 * Each path looks up the source queue without creating it, creates the target queue if needed,
 * filters the unfinished work, then relocates it. Relocation removes it from the source, sets the
 * station on the order and its items, and adds it to the target. Restore moves only work whose
 * original station is the target. State is resolved from the service provider on each call.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.State.Processing;

internal class QueueItemMover : IQueueItemMover
{
    private readonly IServiceProvider _serviceProvider;

    public QueueItemMover(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public void Move(int fromStation, int toStation, bool includeInProgress)
    {
        // backlog is always true from both entry points, so not-yet-released work always moves;
        // includeInProgress decides whether work already under way moves too.
        Process(fromStation, toStation, false, true, includeInProgress);
    }

    public void Restore(int toStation, int fromStation, bool includeInProgress)
    {
        // The parameters are in the reverse order from Move: work goes from fromStation back to
        // toStation.
        Process(fromStation, toStation, true, true, includeInProgress);
    }

    private StationType GetStationType(int station)
    {
        IStateInternal state = _serviceProvider.GetRequiredService<IStateInternal>();
        return state.GetStationInternal(station).Type;
    }

    private static void Move(IExpoOrderInternal expoOrder, IExpoQueueInternal fromQueue, IExpoQueueInternal toQueue)
    {
        // Removal comes first so the order is not in both queues at once; every item takes the
        // order's new station.
        fromQueue.RemoveOrder(expoOrder);
        expoOrder.SetStation(toQueue.Station);
        foreach (IExpoItemInternal expoItem in expoOrder.ItemsInternal)
        {
            expoItem.SetStation(toQueue.Station);
        }
        toQueue.AddOrder(expoOrder);
    }

    private static void Move(IFulfillmentOrderInternal fulfillmentOrder, IFulfillmentQueueInternal fromQueue, IFulfillmentQueueInternal toQueue)
    {
        fromQueue.RemoveOrder(fulfillmentOrder);
        fulfillmentOrder.SetStation(toQueue.Station);
        foreach (IFulfillmentItemInternal fulfillmentItem in fulfillmentOrder.ItemsInternal)
        {
            fulfillmentItem.SetStation(toQueue.Station);
        }
        toQueue.AddOrder(fulfillmentOrder);
    }

    private static void Move(List<IMakeItemInternal> items, IMakeQueueInternal fromQueue, IMakeQueueInternal toQueue)
    {
        // Make items move as one batch rather than per order.
        fromQueue.RemoveItems(items);
        items.ForEach(i => i.SetStation(toQueue.Station));
        toQueue.AddItems(items);
    }

    private void Process(int fromStation, int toStation, bool restore, bool backlog, bool inProgress)
    {
        StationType stationType = GetStationType(fromStation);
        if (stationType == StationType.Make)
        {
            ProcessFulfillment(fromStation, toStation, restore, backlog, inProgress);
        }
        else if (stationType == StationType.Expo)
        {
            ProcessExpo(fromStation, toStation, restore, backlog, inProgress);
        }
        else
        {
            ProcessMake(fromStation, toStation, restore, backlog, inProgress);
        }
    }

    private void ProcessExpo(int fromStation, int toStation, bool restore, bool backlog, bool inProgress)
    {
        IStateInternal state = _serviceProvider.GetRequiredService<IStateInternal>();
        IExpoQueueInternal queueFrom = state.GetExpoQueueInternal(fromStation, false);
        // With no source queue there is nothing to move; the target queue is created on demand by
        // the true argument, then asserted non-null.
        if (queueFrom is null)
        {
            return;
        }
        IExpoQueueInternal queueTo = state.GetExpoQueueInternal(toStation, true)!;
        // ToList takes a snapshot before the loop removes orders from the source queue. A restore
        // with inProgress false moves only unfinished, unreleased orders whose OriginalStation is
        // the target.
        List<IExpoOrderInternal> orders = queueFrom.GetOrdersInternal().Where(i => !i.IsFinished && (!restore || i.OriginalStation == toStation) && (backlog || i.IsReleased) && (inProgress || !i.IsReleased)).ToList();
        foreach (IExpoOrderInternal order in orders)
        {
            Move(order, queueFrom, queueTo);
        }
    }

    private void ProcessFulfillment(int fromStation, int toStation, bool restore, bool backlog, bool inProgress)
    {
        IStateInternal state = _serviceProvider.GetRequiredService<IStateInternal>();
        IFulfillmentQueueInternal queueFrom = state.GetFulfillmentQueueInternal(fromStation, false);
        if (queueFrom is null)
        {
            return;
        }
        IFulfillmentQueueInternal queueTo = state.GetFulfillmentQueueInternal(toStation, true)!;
        // Fulfilled orders stay put, and IsMade marks work as in progress.
        List<IFulfillmentOrderInternal> orders = queueFrom.GetOrdersInternal().Where(i => !i.IsFulfilled && (!restore || i.OriginalStation == toStation) && (backlog || i.IsMade) && (inProgress || !i.IsMade)).ToList();
        foreach (IFulfillmentOrderInternal order in orders)
        {
            Move(order, queueFrom, queueTo);
        }
    }

    private void ProcessMake(int fromStation, int toStation, bool restore, bool backlog, bool inProgress)
    {
        IStateInternal state = _serviceProvider.GetRequiredService<IStateInternal>();
        IMakeQueueInternal queueFrom = state.GetMakeQueueInternal(fromStation, false);
        if (queueFrom is null)
        {
            return;
        }
        IMakeQueueInternal queueTo = state.GetMakeQueueInternal(toStation, true)!;
        // Pending status is backlog and InProgress status is in progress; with inProgress false,
        // items already InProgress stay at the source.
        List<IMakeItemInternal> items = queueFrom.GetItemsInternal().Where(i => !i.IsFinished && (!restore || i.OriginalStation == toStation) && (backlog || i.Status != Status.Pending) && (inProgress || i.Status != Status.InProgress)).ToList();
        Move(items, queueFrom, queueTo);
    }
}
