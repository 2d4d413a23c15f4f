/*
 * Keeps an in-memory map from printer number to status and timestamp, and syncs it between devices
 * through a leader. A status set locally by SetStatus goes from a follower to the leader as a
 * changed message, or from the leader to followers as a broadcast. Received updates go through
 * SetStatusInternal, which stores them without sending anything back. Initialize must run first to
 * hook up messages and events. After that, followers pull the leader's full map at startup, on a
 * leader change and on network restore, while network loss or a peer disconnect marks remote
 * printers NotDetermined.
 */
using Dorroza.Communication;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Logging;
using Dorroza.Printing.Peering;
using Dorroza.Printing.Status.Notifications;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Threading.Tasks;
using System.Collections.Concurrent;

namespace Dorroza.Printing.Status;

internal class PrinterStatusService : IPrinterStatusServiceInternal
{
    /// <summary>
    /// Keyed by printer number. Entries are replaced whole with copies made by `with`, not changed
    /// in place. Background tasks write it through SetStatusInternal as well as callers' threads.
    /// </summary>
    private readonly ConcurrentDictionary<int, PrinterStatusDetails> _details;
    private readonly ICommunicationStatus _communicationStatus;
    private readonly ILeaderService _leaderService;
    private readonly ILogger _logger;
    private readonly INotificationService _notificationService;
    private readonly IPeerService _peerService;
    private readonly IPrinterProvider _printerProvider;
    private readonly IPrinterStatusServiceClient _statusClient;
    private readonly ISettingsService _settingsService;
    private readonly ITaskStatics _taskStatics;

    /// <summary>
    /// No subscriptions are made here; nothing from peers or events is handled until Initialize
    /// runs.
    /// </summary>
    public PrinterStatusService(
        ITaskStatics taskStatics,
        ILogger<PrintingService> logger,
        INotificationService notificationService,
        ILeaderService leaderService,
        IPrinterStatusServiceClient statusClient,
        IPrinterProvider printerProvider,
        ICommunicationStatus communicationStatus,
        IPeerService peerService,
        ISettingsService settingsService)
    {
        _details = new ConcurrentDictionary<int, PrinterStatusDetails>();
        _communicationStatus = communicationStatus;
        _leaderService = leaderService;
        _logger = logger;
        _notificationService = notificationService;
        _peerService = peerService;
        _printerProvider = printerProvider;
        _statusClient = statusClient;
        _settingsService = settingsService;
        _taskStatics = taskStatics;
    }

    /// <summary>
    /// Raised only when a printer's stored status value differs, never for a timestamp-only
    /// refresh. RaiseStatusChanged runs handlers on a background task, so they don't run on the
    /// setter's thread.
    /// </summary>
    public event Action<PrinterStatusChange>? PrinterStatusChanged;

    /// <summary>
    /// Initializes the printer status service.
    /// </summary>
    public void Initialize()
    {
        // Both handlers check the device's current role themselves, so these subscriptions stay
        // valid across leader changes.
        _notificationService.Subscribe<PrinterStatusChangedMessage>(OnPrinterStatusChangedReceived);
        _notificationService.Subscribe<PrinterStatusBroadcastMessage>(OnPrinterStatusBroadcastReceived);
        _leaderService.LeaderChanged += OnLeaderChanged;
        _communicationStatus.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
        _peerService.PeerDisconnected += OnPeerDisconnected;

        // Request statuses if already a follower (e.g., if Initialize is called after leader is elected)
        if (_leaderService.IsLeader == false && _leaderService.LeaderDevice.HasValue)
        {
            // Runs only when this device is known not to be leader and a leader device is set.
            RequestStatusesFromLeader();
        }
    }

    /// <summary>
    /// Null means no entry has ever been stored for this printer.
    /// </summary>
    public PrinterStatusDetails? GetDetails(int printer)
    {
        _details.TryGetValue(printer, out var result);
        return result;
    }

    /// <summary>
    /// A missing printer and one marked unknown both report NotDetermined; use GetDetails to tell
    /// them apart.
    /// </summary>
    public PrinterStatus GetStatus(int printer)
    {
        if (!_details.TryGetValue(printer, out var result))
        {
            return PrinterStatus.NotDetermined;
        }

        return result.Status;
    }

    /// <summary>
    /// Stores a result probed on this device. Storing an unchanged status still refreshes
    /// LastUpdated, which restarts the recheck wait that PrinterStatusMonitor computes from it.
    /// </summary>
    public void SetStatus(int printer, PrinterStatus status)
    {
        bool changed;
        // The same instant is stored and sent in the sync message, so peers record the local probe
        // time.
        var now = DateTimeOffset.Now;

        _logger.LogDebug("Setting status of printer {Printer} to {Status}.", printer, status);

        // If printer 3 is stored as Normal, SetStatus(3, Normal) only refreshes the timestamp and
        // sends nothing. SetStatus(3, NotDetermined) replaces the status, raises the event and
        // syncs.
        if (_details.TryGetValue(printer, out var existing))
        {
            if (existing.Status != status)
            {
                _details[printer] = existing with { Status = status, LastUpdated = now };
                changed = true;
            }
            else
            {
                _details[printer] = existing with { LastUpdated = now };
                changed = false;
            }
        }
        else
        {
            _details[printer] = new PrinterStatusDetails(status, now);
            changed = true;
        }

        // Only real changes reach peers, so repeated probes with the same result send no messages.
        if (changed)
        {
            RaiseStatusChanged(printer, status);

            // Sync to leader if this device is a follower
            if (_leaderService.IsLeader == false && _leaderService.LeaderDevice.HasValue)
            {
                // A device that is not leader and has no leader set takes neither branch and keeps
                // the change local.
                NotifyLeaderOfStatusChange(printer, status, now);
            }
            else if (_leaderService.IsLeader == true)
            {
                // Broadcast to followers if this device is the leader
                BroadcastStatusChangeToFollowers(printer, status, now);
            }
        }
    }

    /// <summary>
    /// The copy lets callers enumerate or hold the result without seeing later writes to _details.
    /// </summary>
    public Dictionary<int, PrinterStatusDetails> GetAllLocalStatuses()
    {
        // Return a snapshot of the known statuses
        return new Dictionary<int, PrinterStatusDetails>(_details);
    }

    /// <summary>
    /// Fire-and-forget: if the send fails, the error is logged and reported, and the change is not
    /// resent.
    /// </summary>
    private void NotifyLeaderOfStatusChange(int printer, PrinterStatus status, DateTimeOffset updated)
    {
        var message = new PrinterStatusChangedMessage(printer, status, updated);
        // Callers check HasValue first. Reading the leader here, outside the task, fixes the
        // target even if the leader changes before the send runs.
        var leaderDevice = _leaderService.LeaderDevice!.Value;

        // SetStatus returns without waiting for the network send, and the send cannot be
        // cancelled.
        _taskStatics.Run(async () =>
        {
            try
            {
                await _notificationService.SendAsync(
                    leaderDevice,
                    message,
                    SendOptions.None,
                    CancellationToken.None);

                _logger.LogDebug(
                    "Notified leader {Leader} of printer {Printer} status change to {Status}.",
                    leaderDevice,
                    printer,
                    status);
            }
            catch (Exception e)
            {
                _logger.LogAndReportError(
                    e,
                    "Failed to notify leader of printer status change.");
            }
        });
    }

    private void BroadcastStatusChangeToFollowers(int printer, PrinterStatus status, DateTimeOffset updated)
    {
        var message = new PrinterStatusBroadcastMessage(printer, status, updated);

        // Runs off the caller's thread like the leader notification; a broadcast failure is logged
        // and not retried.
        _taskStatics.Run(() =>
        {
            try
            {
                _notificationService.Broadcast(message, SendOptions.None);

                _logger.LogDebug(
                    "Broadcasted printer {Printer} status change to {Status} to followers.",
                    printer,
                    status);
            }
            catch (Exception e)
            {
                _logger.LogAndReportError(
                    e,
                    "Failed to broadcast printer status change to followers.");
            }
        });
    }

    /// <summary>
    /// Non-leaders drop the message, so a follower never stores another follower's report directly.
    /// </summary>
    private void OnPrinterStatusChangedReceived(PrinterStatusChangedMessage message)
    {
        // Only process if this device is the leader
        if (_leaderService.IsLeader != true)
        {
            return;
        }

        _logger.LogDebug(
            "Leader received printer status change: {Printer} = {Status}",
            message.Printer,
            message.Status);

        // Stores the follower's timestamp, not the leader's clock, so LastUpdated is when the
        // probe happened.
        SetStatusInternal(message.Printer, message.Status, message.Updated);

        // Broadcast to followers
        BroadcastStatusChangeToFollowers(message.Printer, message.Status, message.Updated);
    }

    private void OnPrinterStatusBroadcastReceived(PrinterStatusBroadcastMessage message)
    {
        // Only process if this device is a follower
        if (_leaderService.IsLeader == true)
        {
            return;
        }

        // Ignore if this is about a local printer (we probe those ourselves)
        if (IsLocalPrinter(message.Printer))
        {
            return;
        }

        _logger.LogDebug(
            "Follower received printer status change: {Printer} = {Status}",
            message.Printer,
            message.Status);

        SetStatusInternal(message.Printer, message.Status, message.Updated);
    }

    /// <summary>
    /// GetPrinter returns one printer or null; with none configured, every printer counts as
    /// remote.
    /// </summary>
    private bool IsLocalPrinter(int printer)
    {
        var localPrinter = _printerProvider.GetPrinter();
        return localPrinter != null && localPrinter.Number == printer;
    }

    /// <summary>
    /// Sets status without syncing (used internally for received updates).
    /// </summary>
    private void SetStatusInternal(int printer, PrinterStatus status, DateTimeOffset lastUpdated)
    {
        // Same store logic as SetStatus, but with the supplied timestamp and no messages, so
        // received updates don't bounce between devices.
        _logger.LogDebug(
            "Setting status of printer {Printer} to {Status} based on received update.",
            printer,
            status);

        bool changed;

        // An incoming timestamp older than the stored one still overwrites it; no ordering check
        // is made.
        if (_details.TryGetValue(printer, out var existing))
        {
            if (existing.Status != status)
            {
                _details[printer] = existing with { Status = status, LastUpdated = lastUpdated };
                changed = true;
            }
            else
            {
                _details[printer] = existing with { LastUpdated = lastUpdated };
                changed = false;
            }
        }
        else
        {
            _details[printer] = new PrinterStatusDetails(status, lastUpdated);
            changed = true;
        }

        if (changed)
        {
            RaiseStatusChanged(printer, status);
        }
    }

    private void RaiseStatusChanged(int printer, PrinterStatus status)
    {
        // The handler list is read once, so removing a handler after the null check can't make the
        // invocation fail.
        var statusChanged = PrinterStatusChanged;

        if (statusChanged != null)
        {
            var change = new PrinterStatusChange(printer, status);

            // Each change runs on its own task; a handler exception is logged and reported rather
            // than thrown to the setter.
            _taskStatics.Run(() =>
            {
                try
                {
                    statusChanged(change);
                }
                catch (Exception e)
                {
                    _logger.LogAndReportError(
                        e,
                        "Unexpected exception reporting printer status changed.");
                }
            });
        }
    }

    private void OnLeaderChanged(int? leaderDevice)
    {
        // On becoming leader, or when the leader is cleared, nothing is requested and known remote
        // statuses are kept.
        if (leaderDevice.HasValue && _leaderService.IsLeader == false)
        {
            _logger.LogDebug("Leader changed to device {Leader}, requesting printer statuses.", leaderDevice);
            RequestStatusesFromLeader();
        }
    }

    private void RequestStatusesFromLeader()
    {
        // Read again rather than passed in, and the method returns silently when no leader is set.
        var leaderDevice = _leaderService.LeaderDevice;
        if (!leaderDevice.HasValue)
        {
            return;
        }

        _taskStatics.Run(async () =>
        {
            try
            {
                var statuses = await _statusClient.GetAllPrinterStatusesAsync(
                    leaderDevice.Value,
                    CancellationToken.None);

                // Entries merge one by one. Printers whose status is unchanged raise no event, and
                // printers missing from the leader's map keep their current entry.
                foreach (var kvp in statuses)
                {
                    // Skip local printers (we probe those ourselves)
                    if (IsLocalPrinter(kvp.Key))
                    {
                        continue;
                    }

                    SetStatusInternal(kvp.Key, kvp.Value.Status, kvp.Value.LastUpdated);
                }

                _logger.LogDebug(
                    "Received {Count} printer statuses from leader {Leader}.",
                    statuses.Count,
                    leaderDevice);
            }
            catch (PeerCommunicationException peerException)
            {
                // NotAvailable is logged only as a warning and other peer results as errors;
                // neither path calls LogAndReportError, unlike the general catch below.
                if (peerException.Result == PeerResult.NotAvailable)
                {
                    _logger.LogWarning(
                        "Communication issue retrieving printer statuses from leader device {LeaderDevice}",
                        leaderDevice);
                }
                else
                {
                    _logger.LogError(
                        "Unexpected error retrieving printer statuses from leader device {LeaderDevice}",
                        leaderDevice);
                }
            }
            catch (Exception e)
            {
                _logger.LogAndReportError(
                    e,
                    "Failed to request printer statuses from leader {Leader}.",
                    leaderDevice);
            }
        });
    }

    private void OnNetworkAvailabilityChanged(bool available)
    {
        // Loss is handled locally, with no messages sent. On restore only a follower pulls a
        // snapshot; a leader requests nothing here.
        if (!available)
        {
            MarkRemotePrintersAsUnknown();
        }
        else if (_leaderService.IsLeader == false && _leaderService.LeaderDevice.HasValue)
        {
            _logger.LogDebug("Network restored, requesting printer statuses from leader.");
            RequestStatusesFromLeader();
        }
    }

    private void OnPeerDisconnected(int deviceId)
    {
        // Mark printers from the disconnected device as unknown
        var printers = _settingsService.GetPrinters(deviceId);
        // Only printers that already have an entry are collected, so printers never seen don't
        // gain one. For example, if device 5 has printers 2 and 7 configured and only 7 has an
        // entry, only 7 becomes NotDetermined.
        var printerNumbers = new List<int>();

        foreach (var printer in printers)
        {
            if (_details.ContainsKey(printer.Number))
            {
                printerNumbers.Add(printer.Number);
            }
        }

        foreach (var printerNumber in printerNumbers)
        {
            // Through SetStatusInternal, so each device marks the disconnected peer's printers
            // itself without messaging others.
            SetStatusInternal(printerNumber, PrinterStatus.NotDetermined, DateTimeOffset.Now);
        }

        if (printerNumbers.Count > 0)
        {
            _logger.LogDebug(
                "Marked {Count} printers as unknown due to peer {Device} disconnection.",
                printerNumbers.Count,
                deviceId);
        }
    }

    private void MarkRemotePrintersAsUnknown()
    {
        // Entries are kept and set to NotDetermined, not deleted. With no local printer this is
        // null, every key differs from it, and every entry is marked.
        var localPrinterNumber = _printerProvider.GetPrinter()?.Number;
        var toRemove = new List<int>();

        foreach (var kvp in _details)
        {
            if (kvp.Key != localPrinterNumber)
            {
                toRemove.Add(kvp.Key);
            }
        }

        // Keys are gathered before any update, so the pass over _details sees no writes from this
        // method.
        foreach (var printerNumber in toRemove)
        {
            SetStatusInternal(printerNumber, PrinterStatus.NotDetermined, DateTimeOffset.Now);
        }

        if (toRemove.Count > 0)
        {
            _logger.LogDebug("Marked {Count} remote printers as unknown due to network loss.", toRemove.Count);
        }
    }
}
