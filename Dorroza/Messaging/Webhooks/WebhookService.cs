/*
 * Queues webhook jobs, persists them, and delivers them in order on a background loop. New events
 * go through AddNewAsync, which builds one job per matching application, saves each one to the
 * repository, enqueues it and wakes the background worker. ProcessAsync drains the queue from the
 * head and deletes a job only after it has been delivered or has expired. InitializeAsync loads
 * saved jobs back into the queue before starting the worker, so jobs stored earlier rejoin
 * delivery.
 */
using Dorroza.Api.Order.Events;
using Dorroza.Logging;
using Dorroza.Messaging.Persistence;
using Dorroza.Ordering.AdvanceOrders;
using Dorroza.State;
using Dorroza.Threading;
using Dorroza.Webhooks;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;

namespace Dorroza.Messaging.Webhooks;

// Inside the namespace, so that Application names the integration application, not the
// Dorroza.Application namespace.
using Dorroza.Integrations.Site;

internal class WebhookService : IWebhookService
{
    /// <summary>
    /// ProcessAsync returns this value (15 seconds) when a delivery fails, leaving the failed job
    /// at the head of the queue.
    /// </summary>
    internal const int RetryIntervalMilliseconds = 15000;

    private readonly IApplicationProvider _applicationProvider;
    private readonly IBackgrounder _backgrounder;
    private readonly IJobBuilder _jobBuilder;
    private readonly ConcurrentQueue<WebhookJob> _jobs;
    private readonly ILogger _logger;
    private readonly Ordering.IOrderingService _orderingService;
    private readonly IMessagingRepository _repository;
    private readonly SiteInfo.ISiteInfoService _siteInfoService;
    private readonly IWebhookInvoker _webhookInvoker;

    internal ConcurrentQueue<WebhookJob> Jobs => _jobs;

    public WebhookService(
        IMessagingRepository repository,
        IWebhookInvoker webhookInvoker,
        SiteInfo.ISiteInfoService siteInfoService,
        IApplicationProvider applicationProvider,
        IJobBuilder jobBuilder,
        Ordering.IOrderingService orderingService,
        IBackgrounderFactory backgrounderFactory,
        ILogger<WebhookService> logger
    )
    {
        _applicationProvider = applicationProvider;
        // The worker runs ProcessAsync, while InitializeAsync, AddNewAsync and Terminate call
        // Start, Wake and Stop respectively.
        _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
        _logger = logger;
        _jobBuilder = jobBuilder;
        _jobs = new ConcurrentQueue<WebhookJob>();
        _orderingService = orderingService;
        _repository = repository;
        _siteInfoService = siteInfoService;
        _webhookInvoker = webhookInvoker;
    }

    public async Task AddNewAsync<T>(
        WebhookTrigger trigger,
        DateTimeOffset time,
        int expiryMinutes,
        AdvanceOrder advanceOrder,
        EventType type,
        Func<Application, T> dataFunc
    )
    {
        // Adapts the advance order to IMessagingOrder so that both order kinds share one pipeline.
        await AddNewAsync(trigger, time, expiryMinutes,
            new AdvanceOrderMessagingOrderAdapter(advanceOrder, _orderingService),
            type, dataFunc
        );
    }

    public async Task AddNewAsync<T>(
        WebhookTrigger trigger,
        DateTimeOffset time,
        int expiryMinutes,
        IOrder order,
        EventType type,
        Func<Application, T> dataFunc
    )
    {
        await AddNewAsync(trigger, time, expiryMinutes,
            new OrderMessagingOrderAdapter(order),
            type, dataFunc
        );
    }

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        _logger.LogDebug("Initializing webhook service.");

        _applicationProvider.Initialize();

        var webhooks = await _repository.GetWebhooksAsync(cancellationToken);
        foreach (var webhook in webhooks)
        {
            _jobs.Enqueue(webhook);
        }

        _backgrounder.Start();
    }

    public void Terminate()
    {
        _backgrounder.Stop();
    }

    #region Queue

    private async Task AddNewAsync<T>(
        WebhookTrigger trigger,
        DateTimeOffset time,
        int expiryMinutes,
        IMessagingOrder order,
        EventType type,
        Func<Application, T> dataFunc
    )
    {
        var siteInfo = _siteInfoService.GetSiteInfo();
        var jobs = CreateJobs(trigger, time, expiryMinutes, order, siteInfo.SiteName, type, dataFunc);
        // Each job is saved before it is enqueued, so a queued job has a stored copy for
        // DeleteWebhookAsync to remove.
        if (jobs.Length != 0)
        {
            foreach (var job in jobs)
            {
                await _repository.AddWebhookAsync(job);
                _jobs.Enqueue(job);
            }

            _backgrounder.Wake();
        }
        else
        {
            _logger.LogDebug("No webhook jobs created for Trigger {Trigger} for Order {Order}.", trigger, order.Id);
        }
    }

    private WebhookJob[] CreateJobs<T>(WebhookTrigger trigger, DateTimeOffset time, int expiryMinutes,
        IMessagingOrder order, string siteName, EventType type, Func<Application, T> dataFunc)
    {
        // Applications are selected by trigger and by the order's destination number. If none
        // match, no jobs are built and nothing is stored.
        var applications = _applicationProvider.GetApplications(trigger, order.DestinationNumber);
        if (applications.Length == 0)
        {
            return [];
        }

        return _jobBuilder.Build(applications, time, expiryMinutes, order, siteName, type, trigger, dataFunc);
    }

    #endregion

    #region Jobs

    internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        // Peeks rather than dequeues so that a failed job stays at the head. Later jobs wait
        // behind it until it succeeds or expires.
        while (_jobs.TryPeek(out var job))
        {
            try
            {
                // Expired jobs skip delivery and go straight to deletion. DateTimeOffset compares
                // instants, so the offset stored in Expiry does not matter.
                if (job.Expiry > DateTimeOffset.UtcNow)
                {
                    var success = await _webhookInvoker.InvokeAsync(job, cancellationToken);
                    if (!success)
                    {
                        return RetryIntervalMilliseconds;
                    }
                }

                await _repository.DeleteWebhookAsync(job.Id);
                // ProcessAsync is the only method here that dequeues, so this removes the job that
                // was just peeked.
                _jobs.TryDequeue(out _);
            }
            catch (Exception e)
            {
                _logger.LogAndReportError(e, "Error processing webhook job {Job}.", job.Id);
                // Dropping the job stops it from blocking the queue. If the exception came before
                // DeleteWebhookAsync finished, the stored copy remains and the next
                // InitializeAsync loads it again.
                _jobs.TryDequeue(out _);
            }
        }

        // Returns Timeout.Infinite (-1) once the queue is empty; new jobs call Wake.
        return Timeout.Infinite;
    }

    #endregion
}
