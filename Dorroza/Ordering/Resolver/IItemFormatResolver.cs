/*
 * Declares resolving a named source item to a list of formats.
 */
namespace Dorroza.Ordering.Resolver;

internal interface IItemFormatResolver
{
    List<int> Resolve(string name, string? sourceId, string? sourceGroupId, int? item);
}
