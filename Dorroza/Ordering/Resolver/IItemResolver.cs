/*
 * Declares resolving a name and optional source id to an item, or null.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Ordering.Resolver;

internal interface IItemResolver
{
    Item? Resolve(string name, string? sourceId);
}
