/*
 * Builds a named Style definition: Name is copied verbatim, the remaining attributes must be
 * shared style settings, and text content is rejected.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class StyleParser : StylePropertiesParser
    {
        public override Element Parse(XElement element)
        {
            if (HasTextContent(element))
                throw new ParserException(element.Name.LocalName + " element doesn't support text content.");

            Style style = new();

            foreach (var attribute in element.Attributes())
            {
                // Style derives from StyleProperties, so the base helper is used, and a Style
                // attribute on a Style element is reported as unknown.
                if (attribute.Name.LocalName == "Name")
                    style.Name = attribute.Value;
                else if (!TrySetStyle(style, attribute, element.Name.LocalName))
                    throw new ParserException($"Unknown {style.Type} attribute: {attribute.Name.LocalName}");
            }

            return style;
        }
    }
}
