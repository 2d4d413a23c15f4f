/*
 * Builds an Item from an XML element, allowing only style settings and Style as attributes; text
 * content and any other attribute raise a ParserException.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class ItemParser : StyledElementParser
    {
        public override Element Parse(XElement element)
        {
            if (HasTextContent(element))
                throw new ParserException(element.Name.LocalName + " element doesn't support text content.");

            Item item = new();

            foreach (var attribute in element.Attributes())
            {
                // Children are not read here; only the element's own attributes become Item
                // properties.
                if (!TrySetStyle(item, attribute, element.Name.LocalName))
                    throw new ParserException($"Unknown {item.Type} attribute: {attribute.Name.LocalName}");
            }

            return item;
        }
    }
}
