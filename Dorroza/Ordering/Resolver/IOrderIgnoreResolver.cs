/*
 * Declares the checks for whether an order is stale or should be ignored.
 */
namespace Dorroza.Ordering.Resolver;

internal interface IOrderIgnoreResolver
{
    bool IsStale(DateTimeOffset timestamp, DateTimeOffset? requestedTime);
    bool ShouldIgnore(string sourceChannelName, string? sourceChannelId, Guid application);
}
