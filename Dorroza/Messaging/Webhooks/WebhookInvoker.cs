/*
 * Delivers one webhook job and reports whether the queue may drop it. Local jobs are posted
 * directly from this process over the "External" HTTP client, and the outcome is then recorded
 * with the webhooks service as an attempt. Hosted jobs are instead handed to the service, which
 * delivers them. Both paths reach the service through ProtectServerRequest, which logs known
 * communication failures and timeouts and turns them into false.
 */
using Dorroza.Communication.Server.Connection;
using Dorroza.Logging;
using Dorroza.Messaging.Server;
using Dorroza.Messaging.Site;
using Dorroza.Net.Http;
using Microsoft.Extensions.Logging;
using Polly.Timeout;
using System.Net.Http;
using System.Net.Mime;
using System.Security.Authentication;
using IHttpClientFactory = Dorroza.Net.Http.IHttpClientFactory;

namespace Dorroza.Messaging.Webhooks;

internal class WebhookInvoker : IWebhookInvoker
{
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly ILogger _logger;
    private readonly IWebhooksServiceClient _serviceClient;

    public WebhookInvoker(IWebhooksServiceClient serviceClient, IHttpClientFactory httpClientFactory, ILogger<WebhookService> logger)
    {
        _httpClientFactory = httpClientFactory;
        _logger = logger;
        _serviceClient = serviceClient;
    }

    /// <summary>
    /// Returns false only when the hosted hand-off fails. A local job returns true whatever the
    /// HTTP outcome, so it is not retried. A caller cancellation during the local post still
    /// throws.
    /// </summary>
    public async Task<bool> InvokeAsync(WebhookJob job, CancellationToken cancellationToken)
    {
        if (job.IsLocal)
        {
            await InvokeLocalAsync(job, cancellationToken);
            return true;
        }
        return await InvokeHostedAsync(job);
    }

    private async Task<bool> InvokeHostedAsync(WebhookJob job)
    {
        var request = CreateServiceRequest(job);
        // Hosted delivery and local attempt reports use the same request type; here it carries no
        // attempts.
        return await ProtectServerRequest(() => _serviceClient.InvokeWebhookAsync(request), job);
    }

    /// <summary>
    /// Returns true when the action completes. ServerCommunicationException and Polly's
    /// TimeoutRejectedException are logged and give false, while any other exception propagates to
    /// the caller.
    /// </summary>
    private async Task<bool> ProtectServerRequest(Func<Task> action, WebhookJob job)
    {
        try
        {
            await action();
            return true;
        }
        catch (ServerCommunicationException e)
        {
            if (e.Result == ServerResult.NotAvailable)
            {
                // Websocket not connected or not connected within request timeout. Probably a transient network connectivity
                // issue. Retry later.
                _logger.LogWarning(
                    "Unable to invoke {Application} webhook at {Url} for {Trigger} of Order {Order} due to server communication issue.",
                    job.ApplicationName, job.Url, job.Trigger, job.Order);
            }
            else
            {
                _logger.LogAndReportError(e,
                    "Unexpected error invoking {Application} webhook at {Url} for {Trigger} of Order {Order}.",
                    job.ApplicationName, job.Url, job.Trigger, job.Order);
            }
        }
        catch (TimeoutRejectedException)
        {
            _logger.LogWarning(
                "Timeout invoking {Application} webhook at {Url} for {Trigger} of Order {Order}.",
                job.ApplicationName, job.Url, job.Trigger, job.Order);
        }

        return false;
    }

    private async Task InvokeLocalAsync(WebhookJob job, CancellationToken cancellationToken)
    {
        var data = CreateLocalRequest(job);
        var httpClient = _httpClientFactory.CreateClient("External");

        // StartTime is taken before sending, so the recorded duration covers the whole request.
        var attempt = new WebhookAttemptRequest
        {
            StartTime = DateTimeOffset.UtcNow
        };
        try
        {
            var response = await httpClient.SendAsync(data, cancellationToken);
            // A non-success status code raises HttpRequestException here, so it is recorded as
            // Error, the same as a transport failure.
            response.EnsureSuccessStatusCode();

            _logger.LogDebug(
                "Successfully invoked {Application} webhook at {Url} for {Trigger} of Order {Order}.",
                job.ApplicationName, job.Url, job.Trigger, job.Order);

            attempt.Result = WebhookAttemptResult.Success;
        }
        catch (HttpRequestException ex)
        {
            attempt.Result = WebhookAttemptResult.Error;
            attempt.ResultDetails = ex.Message;

            _logger.LogError(
                "Error invoking {Application} webhook at {Url} for {Trigger} of Order {Order}: {Error}",
                job.ApplicationName, job.Url, job.Trigger, job.Order, ex.Message);
        }
        // SSL handshake error
        catch (AuthenticationException ex)
        {
            attempt.Result = WebhookAttemptResult.Error;
            attempt.ResultDetails = ex.Message;

            _logger.LogError(
                "Authentication error for {Application} webhook at {Url} for {Trigger} of Order {Order}: {Error}",
                job.ApplicationName, job.Url, job.Trigger, job.Order, ex.Message);
        }
        // Timeout - From Polly
        catch (TimeoutRejectedException)
        {
            _logger.LogError("Timeout invoking {Application} webhook at {Url} for {Trigger} of Order {Order}",
                job.ApplicationName, job.Url, job.Trigger, job.Order);

            attempt.Result = WebhookAttemptResult.Timeout;
        }
        catch (TaskCanceledException)
        {
            // Cancellation Requested (the exception's own token is also canceled by an HTTP client
            // timeout, so the caller's token decides)
            if (cancellationToken.IsCancellationRequested)
            {
                _logger.LogError(
                    "Webhook invocation canceled for {Application} at {Url} for Order {Order}.",
                    job.ApplicationName, job.Url, job.Order);
                // Rethrown before anything is recorded, so a canceled local job produces no
                // attempt report.
                throw;
            }
            // TCP Network Timeout
            else
            {
                attempt.Result = WebhookAttemptResult.Timeout;

                _logger.LogError(
                    "Timeout invoking {Application} webhook at {Url} for {Trigger} of Order {Order}.",
                    job.ApplicationName, job.Url, job.Trigger, job.Order);
            }
        }

        // Gives whole milliseconds, truncated by the cast; for example, 1.2345 s elapsed gives
        // 1234.
        attempt.DurationMilliseconds = (int)(DateTimeOffset.UtcNow - attempt.StartTime).TotalMilliseconds;

        var createLocalWebhookData = CreateServiceRequest(job);
        createLocalWebhookData.Attempts = [attempt];
        // The result is discarded, so a failed report is logged but InvokeAsync still returns
        // true.
        await ProtectServerRequest(() => _serviceClient.CreateLocalWebhookAsync(createLocalWebhookData), job);
    }

    /// <summary>
    /// Copies the job's fields into the service request. IsLocal only chooses the delivery path and
    /// is not carried over.
    /// </summary>
    private static LocalWebhookRequest CreateServiceRequest(WebhookJob job)
    {
        return new LocalWebhookRequest
        {
            Application = job.Application,
            ApplicationName = job.ApplicationName,
            Created = job.Created,
            Data = job.Data,
            Expiry = job.Expiry,
            Headers = job.Headers,
            Id = job.Id,
            Order = job.Order,
            OrderName = job.OrderName,
            SiteName = job.SiteName,
            Url = job.Url,
            Trigger = job.Trigger
        };
    }

    /// <summary>
    /// Builds a JSON POST of the stored envelope text to the job URL and adds each stored header,
    /// including the signature, to the request headers.
    /// </summary>
    private static HttpRequestMessage CreateLocalRequest(WebhookJob job)
    {
        var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, job.Url)
        {
            Content = new StringContent(job.Data, System.Text.Encoding.UTF8, MediaTypeNames.Application.Json)
        };
        foreach (var kvp in job.Headers)
        {
            httpRequestMessage.Headers.Add(kvp.Key, kvp.Value);
        }

        return httpRequestMessage;
    }
}
