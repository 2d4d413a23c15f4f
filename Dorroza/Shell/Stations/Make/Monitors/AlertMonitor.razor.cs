/*
 * Turns make-queue rejection and cancellation events into dialogs that are shown one at a time,
 * and renders no markup of its own. Queue event handlers add alerts to a dictionary keyed by make
 * item id. Each successful add schedules ProcessAlertsAsync on the component's dispatcher. That
 * loop drains the dictionary and shows a dialog only if the item still needs one, waiting for the
 * dialog to close before moving on. A status change to in progress withdraws an item's alert
 * before it is shown.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Collections.Generic;
using Dorroza.Components.Device;
using Dorroza.Logging;
using Dorroza.Shell.Components;
using Dorroza.Shell.Constants;
using Dorroza.Shell.Stations.Make.Dialogs;
using Dorroza.Shell.Stations.Make.Services;
using Dorroza.Shell.Services;

namespace Dorroza.Shell.Stations.Make.Monitors;

public class AlertMonitor : BaseComponent
{
    /// <summary>
    /// Holds at most one pending alert per make item id. An alert is removed just before its dialog
    /// opens.
    /// </summary>
    private ConcurrentDictionary<Guid, Alert> _alerts = new ConcurrentDictionary<Guid, Alert>();
    private IDialogReference _currentDialogReference = null;
    /// <summary>
    /// Set while ProcessAlertsAsync is draining, so later adds only enqueue their alert and do not
    /// start a second loop.
    /// </summary>
    private bool _processingAlerts = false;

    [Inject]
    private ICurrentMakeStation CurrentMakeStation { get; set; }

    [Inject]
    private ISoundService SoundService { get; set; }

    [Inject]
    private IMessageDialogService MessageDialogService { get; set; }

    [Inject]
    private Application.IDeviceHost DeviceHost { get; set; }

    [Inject]
    private IDialogService DialogService { get; set; }

    class Alert
    {
        public Alert(State.IMakeItem makeItem, AlertType alertType)
        {
            MakeItem = makeItem;
            AlertType = alertType;
        }

        public State.IMakeItem MakeItem { get; private set; }
        public AlertType AlertType { get; private set; }
    }

    enum AlertType
    {
        Cancelled,
        Rejected
    }

    /// <summary>
    /// Renders nothing, because the component works only through its event handlers and the dialogs
    /// they open.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Register for events
        CurrentMakeStation.Queue.ItemStatusChanged += OnItemStatusChanged;
        CurrentMakeStation.Queue.ItemRejected += OnItemRejected;
        CurrentMakeStation.Queue.ItemCanceled += OnItemCanceled;
    }

    /// <summary>
    /// Detaches the three handlers attached in OnInitialized, so the queue stops calling into this
    /// component.
    /// </summary>
    public override void Dispose()
    {
        // Unregister
        CurrentMakeStation.Queue.ItemStatusChanged -= OnItemStatusChanged;
        CurrentMakeStation.Queue.ItemCanceled -= OnItemCanceled;
        CurrentMakeStation.Queue.ItemRejected -= OnItemRejected;

        base.Dispose();
    }

    private async Task ProcessAlertsAsync()
    {
        if (_processingAlerts)
        {
            return;
        }

        _processingAlerts = true;

        // Re-checked after every dialog, so alerts added while a dialog is open are handled by
        // this same loop.
        while (_alerts.Any())
        {
            // Takes the first value of a snapshot. Dictionary enumeration order is not insertion
            // order, so alerts are not guaranteed to appear in arrival order. The null check
            // covers the dictionary emptying between Any and the snapshot.
            var nextAlert = _alerts.Values.ToList().FirstOrDefault();

            if(nextAlert != null)
            {
                // TryRemove fails if RemoveAlert took the entry first. The loop then simply checks
                // again.
                if (_alerts.TryRemove(nextAlert.MakeItem.Id, out Alert removed))
                {
                    // Conditions are re-read at display time. A rejection that is already
                    // acknowledged, or a cancellation whose item is no longer Pending, is dropped
                    // without a dialog.
                    if (removed.AlertType == AlertType.Rejected && !removed.MakeItem.RejectionAcknowledged)
                    {
                        await OpenRejectedDialog(removed.MakeItem);
                    }
                    else if (removed.AlertType == AlertType.Cancelled && removed.MakeItem.Status == Dorroza.State.Status.Pending)
                    {
                        await OpenCancelledDialog(removed.MakeItem);
                    }

                    // The one-second pause happens only when another alert is waiting, so there is
                    // no delay after the last one.
                    if (_alerts.Count > 0)
                    {
                        await Task.Delay(1000); // Delay between any following alerts
                    }
                }
            }
        }

        _processingAlerts = false;
    }

    private async Task OpenCancelledDialog(State.IMakeItem makeItem)
    {
        var parameters = new DialogParameters<ItemRejectedDialog>();
        parameters.Add("MakeItem", makeItem);

        SoundService.Trigger(Sound.SystemMessage);
        _currentDialogReference = await DialogService.ShowAsync<ItemCancelledDialog>(null, parameters, DialogConstants.OptionsBlurred);
        // Awaiting the result keeps the processing loop blocked until the user closes the dialog.
        var result = await _currentDialogReference.Result;
    }

    private async Task OpenRejectedDialog(State.IMakeItem makeItem)
    {
        var parameters = new DialogParameters<ItemRejectedDialog>();
        parameters.Add("MakeItem", makeItem);

        SoundService.Trigger(Sound.SystemMessage);
        _currentDialogReference = await DialogService.ShowAsync<ItemRejectedDialog>(null, parameters, DialogConstants.OptionsBlurred);
        var result = await _currentDialogReference.Result;
    }

    private void CloseDialog()
    {
        if (_currentDialogReference != null)
        {
            _currentDialogReference.Close();
        }
    }

    private void AddAlert(Alert alert)
    {
        // A second alert for an item that already has one pending is ignored and does not trigger
        // processing.
        if (_alerts.TryAdd(alert.MakeItem.Id, alert))
        {
            // InvokeAsync runs the loop on the component's dispatcher, whichever thread raised the
            // queue event.
            InvokeAsync(ProcessAlertsAsync);
        }
    }

    private void RemoveAlert(State.IMakeItem makeItem)
    {
        // Doesn't matter if it succeeds or not -> just means it has already been removed
        _alerts.Remove(makeItem.Id, out Alert removed);
    }

    private void OnItemStatusChanged(State.IMakeItem makeItem, State.Status status)
    {
        // Once an item is in progress, its pending cancel or reject dialog is no longer needed.
        if(status == Dorroza.State.Status.InProgress)
        {
            RemoveAlert(makeItem);
        }
    }

    private void OnItemCanceled(State.IMakeItem makeItem)
    {
        // Cancellations made on this device raise no alert. Only those whose CanceledDevice is
        // another device number do.
        if(makeItem.CanceledDevice != CurrentDevice.Settings.Number)
        {
            AddAlert(new Alert(makeItem, AlertType.Cancelled));
        }
    }

    private void OnItemRejected(State.IMakeItem makeItem)
    {
        AddAlert(new Alert(makeItem, AlertType.Rejected));
    }
}
