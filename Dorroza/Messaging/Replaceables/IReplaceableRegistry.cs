/*
 * Contract for the set of allowed placeholder names and membership checks.
 */
namespace Dorroza.Messaging.Replaceables;

public interface IReplaceableRegistry
{
    HashSet<string> Replaceables { get; }
    bool IsReplaceable(string key);
}
