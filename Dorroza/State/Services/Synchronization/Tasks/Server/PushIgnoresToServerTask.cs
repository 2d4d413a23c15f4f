using Dorroza.Communication.Server.Connection;
using Dorroza.Logging;
using Dorroza.State.Eventing;
using Dorroza.State.Services.Eventing;
using Dorroza.State.Services.Server;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Synchronization.Tasks.Server;

/// <summary>
///     Defines the <see cref="IPushIgnoresToServerTask" /> model.
/// </summary>
/// <param name="ignores">
///     A <see cref="List{T}" /> of <see cref="EventIdentifier" />s representing the events to be ignored.
/// </param>
/// <param name="eventsServer">
///     The <see cref="IEventsServiceClient" /> implementation to use.
/// </param>
/// <param name="serverConverter">
///     The <see cref="IServerConverter" /> implementation to use.
/// </param>
/// <param name="logger">
///     The <see cref="ILogger" /> implementation to use.
/// </param>
internal class PushIgnoresToServerTask(
    List<EventIdentifier> ignores,
    IEventsServiceClient eventsServer,
    IServerConverter serverConverter,
    ILogger logger)
    : IPushIgnoresToServerTask
{
    private readonly IEventsServiceClient _eventsServer = eventsServer;
    private readonly List<EventIdentifier> _ignores = ignores;
    private readonly ILogger _logger = logger;
    private readonly IServerConverter _serverConverter = serverConverter;

    /// <inheritdoc />
    public async Task<bool> ExecuteAsync(CancellationToken cancellationToken)
    {
        _logger.LogDebug("Processing server push of {Count} ignores.", _ignores.Count);
        // All ignores go in one call with no batching, and an empty list is still sent.
        var toSend = _serverConverter.ToSite(_ignores);

        try
        {
            await _eventsServer.IgnoreEventsAsync(toSend, cancellationToken);
            // Success means only that no ServerCommunicationException was thrown; any other
            // exception type propagates to the caller.
            return true;
        }
        catch (ServerCommunicationException ex)
        {
            if (ex.Result == ServerResult.NotAvailable)
            {
                _logger.LogWarning("Failed ignoring server events:  {Error}", ex.Message);
            }
            else
            {
                _logger.LogAndReportError(ex, "Unexpected error retrieving settings from server.");
            }

            return false;
        }
    }
}
