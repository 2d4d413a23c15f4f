/*
 * Builds a Group from an XML element: text content is rejected, Optional is parsed as a boolean,
 * and every other attribute must be a style setting or Style, or parsing fails with a
 * ParserException.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class GroupParser : StyledElementParser
    {
        public override Element Parse(XElement element)
        {
            if (HasTextContent(element))
                throw new ParserException(element.Name.LocalName + " element doesn't support text content.");

            Group group = new();

            foreach (var attribute in element.Attributes())
            {
                // Optional is matched before the style helper, which does not know it and would
                // return false, turning it into an unknown attribute error.
                if (attribute.Name.LocalName == "Optional")
                    group.Optional = ParseBoolean(attribute.Value, "Optional", element.Name.LocalName);
                else if (!TrySetStyle(group, attribute, element.Name.LocalName))
                    throw new ParserException($"Unknown {group.Type} attribute: {attribute.Name.LocalName}");
            }

            return group;
        }
    }
}
