/*
 * Decides whether an incoming order should be dropped, either because of its source channel or
 * because of its age. ShouldIgnore looks up the integration for the application and, when that
 * integration limits channels, resolves the source channel to a number. Under Inclusive it checks
 * that number against the integration's Channels as an allow list, and under any other limit type
 * as a block list. IsStale compares the current local time with a threshold taken from system
 * settings. IsStale returns false whenever the threshold setting or its lookup is missing.
 */
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;
namespace Dorroza.Ordering.Resolver;

internal class OrderIgnoreResolver(ISettingsService settingsService, IChannelResolver channelResolver, ITimeProvider timeProvider, ILogger<OrderIgnoreResolver> logger) : IOrderIgnoreResolver
{
    private readonly IChannelResolver _channelResolver = channelResolver;
    private readonly ILogger _logger = logger;
    private readonly ISettingsService _settingsService = settingsService;
    private readonly ITimeProvider _timeProvider = timeProvider;


    /// <summary>
    /// Returns false when no integration matches the application or the integration has no channel
    /// limit, so such applications accept orders from any channel.
    /// </summary>
    public bool ShouldIgnore(string sourceChannelName, string sourceChannelId, Guid application)
    {
        Integration? integration = _settingsService.GetIntegrationByApplication(application, false);
        if (integration == null)
        {
            _logger.LogDebug("Integration not found for application {Application}.", application);
            return false;
        }
        if (integration.ChannelLimitType == ChannelLimitType.None)
        {
            _logger.LogDebug("Integration {Integration} is not limited by channel.", integration.Name);
            return false;
        }
        var channel = _channelResolver.Resolve(sourceChannelName, sourceChannelId);
        // With Inclusive, an order whose channel cannot be resolved to a number is ignored,
        // because it cannot be proven to be on the allow list.
        if (integration.ChannelLimitType == ChannelLimitType.Inclusive)
        {
            if (integration.Channels == null || !channel.Number.HasValue)
            {
                _logger.LogInformation("Order ignored: Integration {Integration} is limited by channel but no valid channel number provided.", integration.Name);
                return true;
            }
            if (!integration.Channels.Contains(channel.Number.Value))
            {
                _logger.LogInformation("Order ignored: Channel {Channel} is not allowed for application {integrationName}.", channel.Number.Value, integration.Name);
                return true;
            }
        }
        else if (integration.Channels != null && channel.Number.HasValue && integration.Channels.Contains(channel.Number.Value))
        {
            // Under any limit type other than None and Inclusive, Channels acts as a block list. A
            // null list or an unresolved channel number lets the order through.
            _logger.LogInformation("Order ignored: Channel {Channel} is not allowed for application {integrationName}.", channel.Number.Value, integration.Name);
            return true;
        }
        _logger.LogDebug("Channel {Channel} is allowed for {Integration}.", channel?.Number, integration.Name);
        return false;
    }

    /// <summary>
    /// A requested time in the future is never stale. Otherwise the order is stale if either the
    /// requested time or the timestamp is older than the threshold. For example, with a 10 minute
    /// threshold and a requested time 15 minutes ago, the result is true even if the timestamp is 1
    /// minute old.
    /// </summary>
    public bool IsStale(DateTimeOffset timestamp, DateTimeOffset? requestedTime)
    {
        var settings = _settingsService.GetSystemSettings();
        if (!settings.StaleOrderThreshold.HasValue)
        {
            return false;
        }
        // StaleOrderThreshold holds a threshold number, and GetThreshold turns it into a duration.
        // A number with no matching threshold disables the check.
        var threshold  = _settingsService.GetThreshold(settings.StaleOrderThreshold.Value, false);
        if (threshold == null)
        {
            return false;
        }
        var localTime = _timeProvider.GetLocalNow();
        // This check runs first so that a future requested time overrides an old timestamp.
        if (requestedTime.HasValue && requestedTime.Value > localTime)
        {
            return false;
        }
        if (requestedTime.HasValue && localTime - requestedTime.Value > threshold.Value)
        {
            return true;
        }
        if (localTime - timestamp > threshold.Value)
        {
            return true;
        }
        return false;
    }
}
