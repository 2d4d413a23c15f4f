/*
 * Reads the consolidate flag from the first Items element of a template body, defaulting to false.
 */
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Documents;

public static class BodyExtensions
{
    public static bool ConsolidatesItems(this Body body)
    {
        foreach (var element in body.Elements)
        {
            if (element is Items i)
                return i.Consolidate;
        }

        return false;
    }
}
