/*
 * Looks up Replaceable entries by name and also exposes them as a whole dictionary.
 */
namespace Dorroza.Printing.Templates.Replaceables
{
    public interface IReplaceableRegistry
    {
        Dictionary<string, Replaceable> Replaceables { get; }
        Replaceable GetReplaceable(string name);
    }
}
