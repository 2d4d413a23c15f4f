/*
 * Declares resolving a source channel name and optional id to a channel.
 */
namespace Dorroza.Ordering.Resolver;

internal interface IChannelResolver
{
    ResolvedChannel Resolve(string sourceName, string? sourceId);
}
