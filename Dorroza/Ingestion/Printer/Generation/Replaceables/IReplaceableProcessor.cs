/*
 * Contract that applies one named value, given as a name and value pair.
 */
namespace Dorroza.Ingestion.Printer.Generation.Replaceables;

public interface IReplaceableProcessor
{
    void Apply(string name, string value);
}
