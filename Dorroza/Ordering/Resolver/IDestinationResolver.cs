/*
 * Declares resolving a channel name and optional number to an entity, or null.
 */
namespace Dorroza.Ordering.Resolver;

internal interface IDestinationResolver
{
    ResolvedEntity? Resolve(string channelName, int? number);
}
