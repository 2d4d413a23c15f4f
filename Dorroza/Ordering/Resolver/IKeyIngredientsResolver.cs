/*
 * Declares resolving a named source item to its key ingredients.
 */
using Dorroza.State.Services;

namespace Dorroza.Ordering.Resolver;

internal interface IKeyIngredientsResolver
{
    List<NewItemKeyIngredient> Resolve(string name, string? sourceId, string? sourceGroupId, int? item);
}
