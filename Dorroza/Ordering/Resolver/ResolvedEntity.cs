/*
 * Read-only holder for a resolved number and name, either of which may be null.
 */
namespace Dorroza.Ordering.Resolver;

internal class ResolvedEntity(int? number, string? name)
{
    private readonly string? _name = name;
    private readonly int? _number = number;

    internal int? Number => _number;
    internal string? Name => _name;
}
