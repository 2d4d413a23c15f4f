/*
 * Builds an Items element; Consolidate is its only accepted attribute and is parsed as a boolean,
 * and text content is rejected.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class ItemsParser : ElementParser
    {
        public override Element Parse(XElement element)
        {
            if (HasTextContent(element))
                throw new ParserException(element.Name.LocalName + " element doesn't support text content.");

            Items items = new();

            foreach (var attribute in element.Attributes())
            {
                // Items is not a styled element, so Bold, Style and similar attributes fall
                // through to the unknown attribute error.
                if (attribute.Name.LocalName == "Consolidate")
                    items.Consolidate = ParseBoolean(attribute.Value, "Consolidate", element.Name.LocalName);
                else
                    throw new ParserException($"Unknown {items.Type} attribute: {attribute.Name.LocalName}");
            }

            return items;
        }
    }
}
