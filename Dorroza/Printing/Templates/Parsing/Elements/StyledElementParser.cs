/*
 * Adds the Style attribute to the shared style helper for StyledElement parsers: shared settings
 * are tried first, then Style is copied verbatim, and any other name returns false.
 */
using Dorroza.Printing.Templates.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal abstract class StyledElementParser : StylePropertiesParser
    {
        protected static bool TrySetStyle(StyledElement styledElement, XAttribute attribute, string elementName)
        {
            if (StylePropertiesParser.TrySetStyle(styledElement, attribute, elementName))
                return true;

            if (attribute.Name.LocalName == "Style")
            {
                styledElement.Style = attribute.Value;
                return true;
            }

            return false;
        }
    }
}
