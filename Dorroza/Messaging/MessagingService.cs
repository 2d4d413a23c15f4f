/*
 * Starts and stops the messaging subsystem (repository, text service, webhook service and order
 * monitor) to follow the guest experience aggregator's enabled state. InitializeAsync subscribes
 * to enablement changes and then applies the current state, and each later change is applied on a
 * thread-pool task. Every transition goes through one semaphore and a flag that records whether
 * the services run, so concurrent changes take turns and a change to the state already in effect
 * does nothing. Turning messaging off stops the services and then deletes the messaging database.
 */
namespace Dorroza.Messaging;

using System;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Logging;
using Dorroza.Messaging.Persistence;
using Dorroza.Messaging.Texts;
using Dorroza.Messaging.Webhooks;
using Dorroza.Settings.Aggregators;
using Microsoft.Extensions.Logging;

internal class MessagingService : IMessagingService {
    private readonly IGuestExperienceAggregator _guestExperience;
    private readonly ILogger _logger;
    private readonly IOrderMonitor _orderMonitor;
    private readonly IMessagingRepository _repository;
    /// <summary>
    /// True while the core services are running; read and written only while _servicesLock is held.
    /// </summary>
    private bool _servicesInitialized;
    /// <summary>
    /// A count of one makes this a mutual exclusion that can be held across awaits, which a lock
    /// statement can't.
    /// </summary>
    private readonly SemaphoreSlim _servicesLock = new SemaphoreSlim(1, 1);
    private readonly ITextService _textService;
    private readonly IWebhookService _webhookService;

    public MessagingService(IMessagingRepository repository, ITextService textService, IWebhookService webhookService,
        IOrderMonitor orderMonitor, IGuestExperienceAggregator guestExperience, ILogger<MessagingService> logger) {
        _guestExperience = guestExperience;
        _logger = logger;
        _orderMonitor = orderMonitor;
        _repository = repository;
        _textService = textService;
        _webhookService = webhookService;
    }

    public async Task InitializeAsync(CancellationToken cancellationToken) {
        _logger.LogDebug("Initializing messaging service.");
        // Subscribing before reading IsEnabled means a change raised during the first check is not
        // lost; it waits on the semaphore and is applied afterwards.
        _guestExperience.Changed += GuestExperience_Changed;
        await CheckServicesAsync(_guestExperience.IsEnabled, cancellationToken);
        _logger.LogDebug("Messaging service initialized.");
    }

    public async Task TerminateAsync() {
        // Waits for any transition already in progress. Unlike disabling, this stops the services
        // but keeps the stored messaging data.
        await _servicesLock.WaitAsync();
        try {
            if (_servicesInitialized) {
                await TerminateServicesAsync();
            }
        } finally {
            _servicesLock.Release();
        }
    }

    /// <summary>
    /// target is the wanted running state: true starts the services, false stops them and deletes
    /// the database.
    /// </summary>
    private async Task CheckServicesAsync(bool target, CancellationToken cancellationToken = default) {
        await _servicesLock.WaitAsync(cancellationToken);
        try {
            if (_servicesInitialized != target) {
                // Set before the awaits so a later change with the same target sees the new
                // state and skips.
                _servicesInitialized = target;

                if (target) {
                    _logger.LogDebug("Initializing core messaging services.");
                    await _repository.InitializeAsync(cancellationToken);
                    await _textService.InitializeAsync(cancellationToken);
                    await _webhookService.InitializeAsync(cancellationToken);
                    _orderMonitor.Initialize();
                } else {
                    _logger.LogDebug("Messaging not allowed; terminating services and deleting data.");
                    await TerminateServicesAsync();
                    // The database is deleted only after the repository has been terminated.
                    await _repository.EnsureDatabaseDeletedAsync(cancellationToken);
                }
            }
        } finally {
            _servicesLock.Release();
        }
    }

    private void GuestExperience_Changed(bool enabled) {
        _logger.LogDebug("Updating messaging service for guest experience change.");

        // The event handler is synchronous, so the work runs as a discarded task; the catch is
        // what keeps its exceptions from going unobserved.
        _ = Task.Run(async () => {
            try {
                await CheckServicesAsync(enabled);
            } catch (Exception ex) {
                _logger.LogAndReportError(ex, "Unexpected error processing guest experience change in messaging service.");
            }
        });
    }

    /// <summary>
    /// Stops in the reverse of the start order: the order monitor first, which unsubscribes from
    /// order events so targets get no new work, and the repository last.
    /// </summary>
    private async Task TerminateServicesAsync() {
        _orderMonitor.Terminate();
        _webhookService.Terminate();
        _textService.Terminate();
        await _repository.TerminateAsync();
    }
}
