/*
 * Declares resolving a named source item, with optional destination, to service items.
 */
using Dorroza.State.Services;

namespace Dorroza.Ordering.Resolver;

internal interface IServiceItemsResolver
{
    List<NewItemServiceItem> Resolve(string name, string? sourceId, string? sourceGroupId, int? item, int? destination);
}
