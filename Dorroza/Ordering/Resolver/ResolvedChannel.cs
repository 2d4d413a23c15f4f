/*
 * Read-only result of resolving a source channel: an optional channel number, name and
 * destination, any of which may be null.
 */
namespace Dorroza.Ordering.Resolver;

internal class ResolvedChannel(int? number, string? name, int? destination)
{
    private readonly string? _name = name;
    private readonly int? _number = number;
    private readonly int? _destination = destination;
    internal int? Number => _number;
    internal string? Name => _name;
    internal int? Destination => _destination;
}
