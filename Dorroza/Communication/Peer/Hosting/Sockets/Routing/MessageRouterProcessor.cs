/*
 * Holds incoming peer messages whose type has a registered route and handles them in batches.
 * ProcessAsync takes a snapshot of the queue and empties it under the lock, then handles each
 * message in turn outside the lock. For each message it skips a disconnected source, runs the
 * route handler, serializes a success flag with the reply, and sends the result back through the
 * message's own reply sender. A failing handler still gets a reply with success false and a null
 * result. Cancellation sends no reply.
 */
using System.Collections.Generic;
using Dorroza.Communication.Peer.Logging;
using Dorroza.Communication.Peer.Sockets.Messaging;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Hosting.Sockets.Routing;

/// <summary>
/// Responsible for queueing and processing messages to be routed to the appropriate route handler.
/// </summary>
internal class MessageRouterProcessor(
    IRouteMap routeMap,
    IReplySerializer replySerializer,
    ILogScopeProvider logScopeProvider,
    ILogger<SocketHost> logger)
    : IMessageRouterProcessor
{
    private readonly Lock _lockObject = new();
    private readonly ILogScopeProvider _logScopeProvider = logScopeProvider;
    private readonly ILogger _logger = logger;
    private readonly List<ReceivedMessage> _messages = [];
    private readonly IReplySerializer _replySerializer = replySerializer;
    private readonly IRouteMap _routeMap = routeMap;

    /// <inheritdoc/>
    public int MessageCount => _messages.Count;

    /// <inheritdoc/>
    public void Clear()
    {
        using (_lockObject.EnterScope())
            _messages.Clear();
    }

    /// <inheritdoc/>
    public async Task ProcessAsync(CancellationToken cancellationToken)
    {
        List<ReceivedMessage> messages;
        using (_lockObject.EnterScope())
        {
            // Copying and clearing in one locked step means messages queued during processing wait
            // for the next call, and no handler runs while the lock is held.
            messages = [.. _messages];
            _messages.Clear();
        }

        _logger.LogDebug("{Count} received message(s) in router to process.", messages.Count);
        foreach (var message in messages)
            await ProcessAsync(message, cancellationToken);
    }

    private async Task ProcessAsync(
        ReceivedMessage message,
        CancellationToken cancellationToken)
    {
        using var scope = CreateLogScope(message);

        if (!message.Source.IsConnected)
        {
            _logger.LogDebug("Ignoring received message due to peer disconnected.");
            return;
        }

        _logger.LogDebug("Processing message {MessageId} of type {Type}.", message.Id, message.Type);
        // The route is looked up again here, although Queue already checked that it existed.
        var route = _routeMap.Get(message.Type);
        object? reply;
        bool success;

        try
        {
            reply = await route(message.Payload, message.Source, cancellationToken);
            success = true;
        }
        catch (OperationCanceledException)
        {
            // A cancelled handler produces no reply.
            return;
        }
        catch (Exception exception)
        {
            // The failure is reported and still answered, with success false and a null result.
            _logger.LogAndReportError(exception, "Unexpected error processing request.");
            reply = null;
            success = false;
        }

        await SendReplyAsync(message, success, reply, cancellationToken);
    }

    /// <inheritdoc/>
    public bool Queue(ReceivedMessage message)
    {
        using (_lockObject.EnterScope())
        {
            // A message of an unknown type is refused and not queued, and the caller gets false.
            var route = _routeMap.Get(message.Type);
            if (route is null)
                return false;

            _messages.Add(message);
            return true;
        }
    }

    /// <summary>
    /// Each log entry for this message is tagged with the source's peer id, and callers dispose the
    /// scope with using.
    /// </summary>
    private IDisposable? CreateLogScope(ReceivedMessage message)
    {
        var state = new { Peer = message.Source.GetPeerId() };
        return _logScopeProvider.EnsureScope(_logger, "Peer", state);
    }

    private async Task SendReplyAsync(
        ReceivedMessage message,
        bool success,
        object? reply,
        CancellationToken cancellationToken)
    {
        using var scope = CreateLogScope(message);

        // Connectivity is checked both before and after serialization, so no reply is sent if the
        // peer dropped during either step.
        if (!message.Source.IsConnected)
        {
            _logger.LogDebug("Not sending reply due to peer disconnected.");
            return;
        }

        var serializedReply = _replySerializer.Serialize(success, reply);

        if (!message.Source.IsConnected)
        {
            _logger.LogDebug("Not sending reply due to peer disconnected.");
            return;
        }

        // The reply carries the request's id and protocol version, so the peer can match it to its
        // request.
        await message.ReplySender.SendReplyAsync(message.Id, serializedReply, message.ProtocolVersion, cancellationToken);
    }
}
