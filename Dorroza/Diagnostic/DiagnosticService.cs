/*
 * Runs diagnostic file uploads for this device and relays diagnostic requests meant for other
 * devices. Requests come from the server notification channel, from the leader through the peer
 * notification service, or from local callers through EnqueueDiagnosticUpload. Requests for this
 * device go into _requestsQueue, and the backgrounder works through them in ProcessAsync one at a
 * time, with the active one held in _currentRequest under _syncLock. Requests for a connected peer
 * are forwarded at once, and requests for a peer that is not connected wait in per-device queues
 * until PeerConnected fires for it. StartAsync hooks peer events, starts the backgrounder and
 * checks for a crash; StopAsync records the shutdown and undoes both.
 */
using System.Collections.Concurrent;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Notifications;
using Dorroza.Diagnostic.Site;
using Dorroza.Threading;
using Dorroza.Threading.Tasks;
using Dorroza.Application;
using Dorroza.Extensions;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;
using INotificationService = Dorroza.Communication.Peer.Notifications.INotificationService;
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Dorroza.Device.Services.Tests")]
namespace Dorroza.Diagnostic;

internal class DiagnosticService : IDiagnosticService
{
    /// <summary>
    /// Raised after each upload that completes without an exception, on the thread running
    /// ProcessAsync, before the success is logged.
    /// </summary>
    public event Action? DiagnosticUploadComplete;
    /// <summary>
    /// Caps each upload in ProcessAsync. It is also the age past which EnqueueDiagnosticUpload
    /// treats the current request as stale.
    /// </summary>
    internal TimeSpan UploadTimeout { get; set; } = TimeSpan.FromMinutes(5);

    /// <summary>
    /// One upload for this device. Timestamp goes to the uploader, JobId identifies the job for
    /// cancellation and abort, and Cts is cancelled by CancelJob or by the stale check.
    /// ProcessAsync disposes Cts when the request ends; CancelJob disposes it when the request is
    /// removed before it runs.
    /// </summary>
    private record DiagnosticRequest(
        DateTimeOffset Timestamp,
        Guid JobId,
        CancellationTokenSource Cts
    );

    /// <summary>
    /// A server request kept for a peer device that was not connected when the request arrived.
    /// </summary>
    private record QueuedDiagnosticMessage(
        int DeviceNumber,
        DeviceDiagnosticRequestMessage Message
    );

    /// <summary>
    /// Handle returned by EnqueueDiagnosticUpload; Cancel passes the job's id back to CancelJob.
    /// </summary>
    private class DiagnosticJob(DiagnosticService service, Guid id) : IDiagnosticJob
    {
        public Guid Id { get; } = id;

        public void Cancel() => service.CancelJob(Id);
    }

    private readonly IBackgrounder _backgrounder;
    /// <summary>
    /// Pending uploads for this device. Every enqueue, dequeue and rebuild of this queue happens
    /// under _syncLock, so the clear-and-refill in CancelJob cannot lose items.
    /// </summary>
    private readonly ConcurrentQueue<DiagnosticRequest> _requestsQueue = new();
    private readonly IDeviceHostConfigProperties _configProperties;
    private readonly ICrashReportCoordinator _crashReportCoordinator;
    private readonly IDiagnosticFileUploader _diagnosticFileUploader;
    private readonly Microsoft.Extensions.Logging.ILogger<DiagnosticService> _logger;
    private readonly INotificationService _notificationService;
    private readonly IPeerService _peerService;
    private readonly IServerCommunication _serverCommunication;
    private readonly DiagnosticSettings _settings;
    /// <summary>
    /// Guards _currentRequest and the multi-step operations on _requestsQueue.
    /// </summary>
    private readonly System.Threading.Lock _syncLock = new();
    private readonly ITaskStatics _taskStatics;
    /// <summary>
    /// Lets only one UploadAsync run at a time; ProcessAsync waits up to 30 seconds to get it.
    /// </summary>
    private readonly System.Threading.SemaphoreSlim _uploadSemaphore = new(1, 1);
    /// <summary>
    /// Per-device queues for disconnected peers. A queue is created on the first message for that
    /// device and is only emptied here, never removed.
    /// </summary>
    private readonly ConcurrentDictionary<int, ConcurrentQueue<QueuedDiagnosticMessage>> _queuedRequestsByDevice = new();

    /// <summary>
    /// The request being uploaded, or null when idle. ProcessAsync sets it on dequeue and clears it
    /// when it finishes; the stale check can also clear it.
    /// </summary>
    private DiagnosticRequest? _currentRequest;

    public DiagnosticService(
        DiagnosticSettings settings,
        ICrashReportCoordinator crashReportCoordinator,
        IDiagnosticFileUploader diagnosticFileUploader,
        IServerCommunication serverCommunication,
        IPeerService peerService,
        IDeviceHostConfigProperties configProperties,
        INotificationService notificationService,
        IBackgrounderFactory backgrounderFactory,
        ITaskStatics taskStatics,
        Microsoft.Extensions.Logging.ILogger<DiagnosticService> logger)
    {
        // ProcessAsync becomes the backgrounder's work routine, and both enqueue paths prompt it
        // with Wake.
        _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
        _configProperties = configProperties;
        _crashReportCoordinator = crashReportCoordinator;
        _diagnosticFileUploader = diagnosticFileUploader;
        _logger = logger;
        _notificationService = notificationService;
        _peerService = peerService;
        _serverCommunication = serverCommunication;
        _settings = settings;
        _taskStatics = taskStatics;

        // The subscriptions are made here rather than in StartAsync, and StopAsync does not remove
        // them.
        _serverCommunication.SubscribeNotification<DeviceDiagnosticRequestMessage>(Server_DiagnosticRequestReceived);
        _notificationService.Subscribe<DeviceDiagnosticRequestMessage>(Leader_DiagnosticRequestReceived);
    }

    /// <inheritdoc/>
    public async Task StartAsync(CancellationToken cancellationToken)
    {
        _peerService.PeerConnected += OnPeerConnected;

        _backgrounder.Start();
        _logger.LogDebug("Diagnostic Upload Service started.");
        if (_settings.CrashDetection)
        {
            // Runs only when crash detection is enabled. A true result is logged as critical;
            // RecordShutdownAsync in StopAsync is the matching call.
            if (await _crashReportCoordinator.CheckStartupAsync(cancellationToken))
            {
                _logger.LogAndReportCritical("Crash detected from previous session.");
            }
        }
    }

    /// <inheritdoc/>
    public async Task StopAsync()
    {
        // The shutdown is recorded first, before the peer handler is detached and the backgrounder
        // stops.
        await _crashReportCoordinator.RecordShutdownAsync();
        _peerService.PeerConnected -= OnPeerConnected;
        _backgrounder.Stop();
    }

    /// <inheritdoc/>
    public IDiagnosticJob EnqueueDiagnosticUpload(DateTimeOffset timestamp)
    {
        // The whole check-then-enqueue runs under the lock, so two callers cannot both pass the
        // busy check.
        using var lockScope = _syncLock.EnterScope();

        // Check if there's a stale request that should be cleared
        if (_currentRequest != null)
        {
            // Age is measured from the request's Timestamp argument, not from when processing
            // began. For example, with UploadTimeout at 5 minutes, a request stamped 7 minutes ago
            // is cancelled and cleared.
            var runtime = DateTimeOffset.UtcNow - _currentRequest.Timestamp;
            if (runtime > UploadTimeout)
            {
                _logger.LogWarning("Clearing stale request that has been running for {Minutes} minutes", runtime.TotalMinutes);
                // Cancelling ends the running ProcessAsync through its linked token. That run
                // keeps the upload semaphore until it unwinds, and its finally leaves
                // _currentRequest alone because the JobId no longer matches.
                _currentRequest.Cts.Cancel();
                _currentRequest = null;
            }
        }

        // Refuses a new job while one is running or anything is queued, including requests queued
        // from server or leader messages.
        if (_currentRequest != null || !_requestsQueue.IsEmpty)
        {
            throw new InvalidOperationException("A diagnostic upload is already in progress or queued.");
        }

        var cts = new CancellationTokenSource();
        var id = Guid.NewGuid();
        var request = new DiagnosticRequest(timestamp, id, cts);
        _requestsQueue.Enqueue(request);
        _backgrounder.Wake();

        return new DiagnosticJob(this, id);
    }

    /// <inheritdoc/>
    public async Task AbortUploadAsync(Guid uploadId, CancellationToken cancellationToken)
    {
        await _diagnosticFileUploader.AbortUploadAsync(uploadId, cancellationToken);
    }

    /// <summary>
    /// The work runs on its own task, so the notification handler returns at once. The server is
    /// acknowledged only after the message has been handled, forwarded or queued. If any step
    /// throws, no acknowledgement is sent and the error is reported.
    /// </summary>
    private void Server_DiagnosticRequestReceived(DeviceDiagnosticRequestMessage message, IMessageContext context)
    {
        _taskStatics.Run(async () =>
        {
            try
            {
                if (_configProperties.Number == message.Device)
                {
                    _logger.LogDebug("Received DeviceDiagnosticRequestMessage for device {Device} at {TimeStamp}.", message.Device, message.Timestamp);
                    // Unlike EnqueueDiagnosticUpload, this cannot throw for a busy service; the
                    // request simply queues.
                    EnqueueRequest(message.Timestamp);
                }
                else if (_peerService.IsPeerConnected(message.Device))
                {
                    await _notificationService.SendAsync(message.Device, message);
                }
                else
                {
                    _logger.LogInformation("Device {Device} is not connected, queueing diagnostic request", message.Device);
                    // Held until OnPeerConnected fires for this device number.
                    QueueDiagnosticMessageForDevice(message.Device, message);
                }

                await _serverCommunication.AcknowledgeNotificationAsync(message, context);
            }
            catch (Exception ex)
            {
                _logger.LogAndReportError(ex, "Unexpected error processing server diagnostic request.");
            }
        });
    }

    /// <summary>
    /// Leader messages are acted on only when addressed to this device; any others are dropped, not
    /// forwarded or queued.
    /// </summary>
    internal void Leader_DiagnosticRequestReceived(DeviceDiagnosticRequestMessage message)
    {
        if (_configProperties.Number == message.Device)
        {
            _logger.LogInformation("Received DeviceDiagnosticRequestMessage from Leader.");
            EnqueueRequest(message.Timestamp);
        }
    }

    /// <summary>
    /// Has no busy check, so repeated server or leader requests queue up and run one after another.
    /// The new JobId is never handed out, so no job handle can cancel these requests.
    /// </summary>
    private void EnqueueRequest(DateTimeOffset timestamp)
    {
        using var lockScope = _syncLock.EnterScope();

        var cts = new CancellationTokenSource();
        var request = new DiagnosticRequest(timestamp, Guid.NewGuid(), cts);
        _requestsQueue.Enqueue(request);
        _backgrounder.Wake();
    }


    /// <summary>
    /// Handles at most one request per call and returns Timeout.Infinite on every path. The first
    /// locked block either keeps a request that is already current or dequeues the next one, and it
    /// returns at once when the queue is empty.
    /// </summary>
    internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        DiagnosticRequest? request;

        using (var lockScope = _syncLock.EnterScope())
        {
            if (_currentRequest == null)
            {
                if (_requestsQueue.TryDequeue(out var r))
                {
                    _currentRequest = r;
                }
                else
                {
                    return Timeout.Infinite;
                }
            }

            request = _currentRequest;
        }

        // The upload can be ended by three things: the backgrounder's token, the job's own Cts
        // (CancelJob or the stale check), and the UploadTimeout timer started here.
        using var timeoutCts = new CancellationTokenSource(UploadTimeout);
        using var combinedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
            cancellationToken,
            request.Cts.Token,
            timeoutCts.Token);
        var combinedToken = combinedTokenSource.Token;

        try
        {
            // Try to acquire upload lock
            if (!await _uploadSemaphore.WaitAsync(TimeSpan.FromSeconds(30), combinedToken))
            {
                throw new TimeoutException("Unable to acquire upload lock within timeout period");
            }

            try
            {
                _logger.LogDebug("Processing diagnostic request for device {Device}.", _configProperties.Number);

                await _diagnosticFileUploader.UploadAsync(request.Timestamp, combinedToken);

                DiagnosticUploadComplete?.Invoke();
                _logger.LogInformation("Diagnostic files uploaded successfully for device {Number}.", _configProperties.Number);
            }
            finally
            {
                // The release sits in the inner finally, so it runs only when the semaphore was
                // actually acquired.
                _uploadSemaphore.Release();
            }
        }
        catch (OperationCanceledException)
        {
            try
            {
                // Checking timeoutCts tells this method's own timeout apart from a job cancel or a
                // stop. Either way, the uploader is then asked to abort by JobId.
                if (timeoutCts.IsCancellationRequested)
                {
                    _logger.LogWarning("Diagnostic upload timed out after {Timeout} minutes", UploadTimeout.TotalMinutes);
                }
                else
                {
                    _logger.LogDebug("Diagnostic request {RequestId} was canceled.", request.JobId);
                }
                // CancellationToken.None is used because the combined token is already cancelled
                // and would stop the abort itself. A failed abort is reported, not rethrown.
                await _diagnosticFileUploader.AbortUploadAsync(request.JobId, CancellationToken.None);
            }
            catch(Exception ex)
            {
                _logger.LogAndReportError(ex, "Failed to abort upload");
            }
        }
        catch ( Exception ex)
        {
            _logger.LogAndReportError(ex, "An error occurred while processing the diagnostic request.");
        }
        finally
        {
            using (var lockScope = _syncLock.EnterScope())
            {
                // The JobId comparison keeps this run from clearing a different request that
                // became current after a stale-check reset.
                if (_currentRequest?.JobId == request.JobId)
                {
                    _currentRequest = null;
                }
            }
            request.Cts.Dispose();
        }

        return Timeout.Infinite;
    }

    /// <summary>
    /// A running job is cancelled through its token. Otherwise the queue is rebuilt in its original
    /// order without the matching request, whose Cts is disposed. An unknown id leaves the queue as
    /// it was.
    /// </summary>
    private void CancelJob(Guid jobId)
    {
        using var lockScope = _syncLock.EnterScope();

        if (_currentRequest?.JobId == jobId)
        {
            _currentRequest.Cts.Cancel();
        }
        else
        {
            var items = _requestsQueue.ToList();
            _requestsQueue.Clear();
            foreach (var item in items)
            {
                if (item.JobId == jobId)
                {
                    _logger.LogDebug("Removed diagnostic request {RequestId} from the queue.", jobId);
                    item.Cts.Dispose();
                }
                else
                {
                    _requestsQueue.Enqueue(item);
                }
            }
        }
    }

    private void OnPeerConnected(int deviceNumber)
    {
        // Delivery runs on its own task so the PeerConnected event raiser is not held up by the
        // sends.
        _taskStatics.Run(() =>
        {
            return ProcessQueuedMessagesForDeviceAsync(deviceNumber);
        });
    }

    private void QueueDiagnosticMessageForDevice(int deviceNumber, DeviceDiagnosticRequestMessage message)
    {
        var queuedMessage = new QueuedDiagnosticMessage(deviceNumber, message);

        // GetOrAdd creates the device's queue on its first message, and later messages reuse it.
        var deviceQueue = _queuedRequestsByDevice.GetOrAdd(deviceNumber, _ => new ConcurrentQueue<QueuedDiagnosticMessage>());

        deviceQueue.Enqueue(queuedMessage);

        _logger.LogDebug(
            "Queued diagnostic request for device {Device} at {Timestamp}",
            deviceNumber,
            message.Timestamp);
    }

    /// <summary>
    /// Sends a connected peer's held requests in arrival order. If a send throws, the loop stops,
    /// the error is reported, and the remaining messages stay queued for the next connection.
    /// </summary>
    private async Task ProcessQueuedMessagesForDeviceAsync(int deviceNumber)
    {
        try
        {
            if (!_queuedRequestsByDevice.TryGetValue(deviceNumber, out var deviceQueue))
            {
                return;
            }

            var processedCount = 0;

            while (deviceQueue.TryDequeue(out var queuedMessage))
            {
                await _notificationService.SendAsync(deviceNumber, queuedMessage.Message);
                processedCount++;

                _logger.LogDebug(
                    "Delivered queued diagnostic request to device {Device} with timestamp {Timestamp}",
                    deviceNumber,
                    queuedMessage.Message.Timestamp);
            }

            // The summary is logged only when at least one message was delivered.
            if (processedCount > 0)
            {
                _logger.LogInformation(
                    "Processed {Count} queued diagnostic requests for device {Device}",
                    processedCount,
                    deviceNumber);
            }
        }
        catch (Exception ex)
        {
            _logger.LogAndReportError(ex, "Error processing queued diagnostic messages for device {Device}", deviceNumber);
        }
    }

    /// <summary>
    /// Gets the count of queued diagnostic messages for a specific device.
    /// </summary>
    /// <param name="deviceNumber">The device number to check.</param>
    /// <returns>The number of queued messages for the device.</returns>
    internal int GetQueuedMessageCount(int deviceNumber)
    {
        // Count is a point-in-time value; the queue can change right after it is read.
        if (_queuedRequestsByDevice.TryGetValue(deviceNumber, out var queue))
        {
            return queue.Count;
        }
        return 0;
    }

    /// <summary>
    /// Gets whether a device has any queued diagnostic messages.
    /// </summary>
    /// <param name="deviceNumber">The device number to check.</param>
    /// <returns>True if the device has queued messages, false otherwise.</returns>
    internal bool HasQueuedMessages(int deviceNumber)
    {
        return GetQueuedMessageCount(deviceNumber) > 0;
    }
}
