using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Server.Connection;
using Dorroza.Logging;
using Dorroza.State.Services.Offset;
using Dorroza.State.Services.Offset.Notifications;
using Dorroza.State.Services.Server;

namespace Dorroza.State.Services.Synchronization.Tasks.Server;

/// <summary>
/// Task to handle synchronizing the offset with the server.
/// </summary>
/// <param name="localOffset">The offset service.</param>
/// <param name="serverOffset">The offset client.</param>
/// <param name="notificationService">The notification service.</param>
/// <param name="logger">The logger.</param>
internal class SynchronizeServerOffsetTask(IOffsetServiceInternal localOffset, IOffsetServiceClient serverOffset, INotificationService notificationService, ILogger logger) : ISynchronizeServerOffsetTask
{
    /// <inheritdoc />
    public bool LocalOffsetChanged => _localOffsetChanged;

    private readonly IOffsetServiceInternal _localOffset = localOffset;

    private bool _localOffsetChanged;

    private readonly ILogger _logger = logger;

    private readonly INotificationService _notificationService = notificationService;

    private readonly IOffsetServiceClient _serverOffset = serverOffset;

    /// <inheritdoc />
    public async Task<bool> ExecuteAsync(CancellationToken cancellationToken)
    {
        DateTimeOffset? localOffset = _localOffset.OffsetInternal;
        DateTimeOffset? serverOffset;
        try
        {
            serverOffset = await _serverOffset
                .GetOffsetAsync(cancellationToken);
        }
        catch (ServerCommunicationException ex)
        {
            if (ex.Result == ServerResult.NotAvailable)
                _logger
                    .LogWarning("Failed obtaining offset from server:  {Error}", ex.Message);
            else
                _logger
                    .LogAndReportError(ex, "Unexpected error retrieving settings from server.");
            return false;
        }

        if (!serverOffset.HasValue)
            return await ProcessServerOffsetMissingAsync(localOffset, cancellationToken);

        if (!localOffset.HasValue)
        {
            _logger
                .LogInformation("Setting local offset from server to {NewOffset}.", serverOffset.Value);
            await SetLocalOffsetAsync(serverOffset.Value, cancellationToken);
        }
        else if (localOffset > serverOffset)
        {
            return await ProcessLocalOffsetAheadAsync(localOffset.Value, cancellationToken);
        }
        else if (serverOffset > localOffset)
        {
            _logger
                .LogInformation("Setting local offset from server to {NewOffset}.", serverOffset.Value);
            await SetLocalOffsetAsync(serverOffset.Value, cancellationToken);
        }

        return true;
    }

    /// <summary>
    /// Processes a local offset that is ahead.
    /// </summary>
    /// <param name="localOffset">The local offset.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>`true` if the server offset was updated, otherwise `false`.</returns>
    private async Task<bool> ProcessLocalOffsetAheadAsync(DateTimeOffset localOffset, CancellationToken cancellationToken)
    {
        _logger
            .LogInformation("Updating server offset to local offset of {NewOffset}.", localOffset);
        try
        {
            await _serverOffset
                .SetOffsetAsync(localOffset, cancellationToken);
        }
        catch (ServerCommunicationException ex)
        {
            if (ex.Result == ServerResult.NotAvailable)
                _logger
                    .LogWarning("Failed setting offset on server:  {Message}", ex.Message);
            else
                _logger
                    .LogAndReportError(ex, "Unexpected error retrieving settings from server.");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Processes a server offset that is missing.
    /// </summary>
    /// <param name="localOffset">The local offset.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>`true` if the server offset was set, otherwise `false`.</returns>
    private async Task<bool> ProcessServerOffsetMissingAsync(DateTimeOffset? localOffset, CancellationToken cancellationToken)
    {
        if (!localOffset.HasValue)
        {
            _logger
                .LogDebug("Calculating offset.");
            localOffset = DateTimeOffset.Now;

            _logger
                .LogInformation("Defaulting local offset to {NewOffset}.", localOffset.Value);
            await SetLocalOffsetAsync(localOffset.Value, cancellationToken);
        }
        _logger
            .LogInformation("Setting missing server offset to local offset of {NewOffset}.", localOffset.Value);
        try
        {
            await _serverOffset
                .SetOffsetAsync(localOffset.Value, cancellationToken);
        }
        catch (ServerCommunicationException ex)
        {
            if (ex.Result == ServerResult.NotAvailable)
                _logger
                    .LogWarning("Failed setting offset on server:  {Error}", ex.Message);
            else
                _logger
                    .LogAndReportError(ex, "Unexpected error retrieving settings from server.");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sets the local offset, saving the changes via the offset service and notifies.
    /// </summary>
    /// <param name="newOffset">The new offset.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    private async Task SetLocalOffsetAsync(DateTimeOffset newOffset, CancellationToken cancellationToken)
    {
        //save offset
        await _localOffset
            .SetOffsetAsync(newOffset, true, cancellationToken);

        NotifyFollowers(newOffset);

        _localOffsetChanged = true;
    }

    /// <summary>
    /// Sends notification to the peer followers.
    /// </summary>
    /// <param name="newOffset">The new offset.</param>
    private void NotifyFollowers(DateTimeOffset newOffset)
    {
        //notify listeners
        var message = new LeaderOffsetChangedMessage(newOffset);
        _notificationService
            .Broadcast(message);
    }
}
