/*
 * Keeps a queue of outgoing text requests, mirrored in the messaging repository, and sends them in
 * order from a background worker. AddNewAsync builds a request from the message provider and site
 * info, stores it, enqueues it and wakes the worker. InitializeAsync must run first: it
 * initializes the message provider, reloads stored requests into the queue and only then starts
 * the worker. ProcessAsync sends from the head of the queue and removes a request only after it is
 * sent or found expired. On a failed send it stops and returns a retry delay, leaving the request
 * in place.
 */
using System.Collections.Concurrent;
using Dorroza.Communication.Server.Connection;
using Dorroza.Messaging.Persistence;
using Dorroza.Messaging.Server;
using Dorroza.Messaging.Site;
using Dorroza.SiteInfo;
using Dorroza.State.Services;
using Dorroza.State.Site;
using Dorroza.Threading;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;

namespace Dorroza.Messaging.Texts;

internal class TextService : ITextService
{
// =============================================  Internal Fields  =========================================================
    internal const int RetryIntervalMilliseconds = 15000;
// =============================================  Private Fields  ==========================================================
    private readonly IBackgrounder _backgrounder;
    private readonly ILogger _logger;
    private readonly IMessageProvider _messageProvider;
    private readonly IMessagingRepository _repository;
    private readonly IRequestBuilder _requestBuilder;
    /// <summary>
    /// Shared between callers of AddNewAsync and the background worker, hence the concurrent queue.
    /// </summary>
    private readonly ConcurrentQueue<TextRequest> _requests;
    private readonly ITextsServiceClient _serviceClient;
    private readonly ISiteInfoService _siteInfoService;
    private readonly IStateService _stateService;
// =============================================  Internal Properties  =====================================================
    internal ConcurrentQueue<TextRequest> Requests => _requests;
// =============================================  Public Constructors  =====================================================
    public TextService(IMessagingRepository repository, ITextsServiceClient serviceClient, IMessageProvider messageProvider, ISiteInfoService siteInfoService, IRequestBuilder requestBuilder, IStateService stateService, IBackgrounderFactory backgrounderFactory, ILogger<TextService> logger)
    {
        // The backgrounder runs ProcessAsync as its work callback; Wake, Start and Stop below all
        // act on it.
        _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
        _logger = logger;
        _messageProvider = messageProvider;
        _repository = repository;
        _requestBuilder = requestBuilder;
        _requests = new ConcurrentQueue<TextRequest>();
        _serviceClient = serviceClient;
        _siteInfoService = siteInfoService;
        _stateService = stateService;
    }
// =============================================  Public Methods  ==========================================================
    public async Task AddNewAsync(TextTrigger trigger, string phone, DateTimeOffset time, int expiryMinutes, IMessagingOrder? order)
    {
        // A null request means the provider had no message for this trigger, so nothing is stored
        // or queued.
        if (CreateRequest(trigger, phone, time, expiryMinutes, order) is { } request)
        {
            // Persisted before enqueuing so a pending text survives a restart and is reloaded by
            // InitializeAsync.
            await _repository.AddTextAsync(request);
            _requests.Enqueue(request);
            _backgrounder.Wake();
        }
    }
    
    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        _logger.LogDebug($"Initializing text service.");
        _messageProvider.Initialize();
        // Requests stored by earlier AddNewAsync calls and not yet deleted by ProcessAsync are
        // queued again in the order the repository returns them.
        var requests = await _repository.GetTextsAsync(cancellationToken);
        foreach (var request in requests)
        {
            _requests.Enqueue(request);
        }
        // Started only after the queue holds the reloaded requests.
        _backgrounder.Start();
    }

    public void Terminate()
    {
        _backgrounder.Stop();
    }
    
// =============================================  Private Methods  =========================================================
    private TextRequest? CreateRequest(TextTrigger trigger, string phone, DateTimeOffset time, int expiryMinutes, IMessagingOrder? order)
    {
        var siteInfo = _siteInfoService.GetSiteInfo();        
        // With no order the destination number passed is null; the provider may then return no
        // message.
        if (_messageProvider.GetMessage(trigger, order?.DestinationNumber, time, order) is not { } message)
        {
            return null;
        }
        return _requestBuilder.Build(message, phone, time, expiryMinutes, order, siteInfo.SiteGuestFacingName, siteInfo.SiteName, trigger);
    }

    internal async Task<int> ProcessAsync(CancellationToken token)
    {
        // Peek rather than dequeue, so a request whose send fails stays at the head and is tried
        // first on the next pass.
        while (_requests.TryPeek(out var request))
        {
            // An expired request is not sent, but still falls through to the delete and dequeue
            // below.
            if (request.Expiry > DateTimeOffset.UtcNow)
            {
                try
                {
                    await _serviceClient.SendTextAsync(request);
                }
                catch (ServerCommunicationException ex)
                {
                    if (ex.Result == ServerResult.NotAvailable)
                    {
                        _logger.LogWarning($"Unable to send text due to server communication issue.");
                    }
                    else
                    {
                        _logger.LogAndReportError(ex, $"Unexpected error sending text.");
                    }
                    // Returning here leaves the failed request stored and queued; every later
                    // request waits behind it until the retry succeeds.
                    return RetryIntervalMilliseconds;
                }
                // Only regular orders are recorded as sent; advance-order texts and texts with no
                // order are not recorded.
                if (!IsAdvanceOrder(request) && request.Order != null)
                {
                    GuestMessageSend guestMessageSend = new GuestMessageSend
                    {
                        Order = request.Order!.Value,
                        GuestMessage = request.GuestMessage
                    };
                    await _stateService.AddGuestMessageSendAsync(guestMessageSend);
                }
            }
            // Removed from the store before the queue; if this delete throws, the request remains
            // at the head and is handled again.
            await _repository.DeleteTextAsync(request.Id);
            // Discards the request peeked above; in the code shown, only this loop removes items.
            _requests.TryDequeue(out _);
        }      
        // Reached only once the queue is empty.
        return -1;
    }

    /// <summary>
    /// The three advance-order triggers; ProcessAsync uses this to skip recording a guest message
    /// send for them.
    /// </summary>
    private static bool IsAdvanceOrder(TextRequest request)
    {
        return request.Trigger == TextTrigger.AdvanceOrderCanceled
            || request.Trigger == TextTrigger.AdvanceOrderQueued
            || request.Trigger == TextTrigger.AdvanceOrderReceived;
    }
}
