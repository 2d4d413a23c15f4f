/*
 * Builds a Modifiers element whose only attribute, Delimiter, is stored as the raw string with no
 * parsing or trimming; text content is rejected.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class ModifiersParser : ElementParser
    {
        public override Element Parse(XElement element)
        {
            if (HasTextContent(element))
                throw new ParserException(element.Name.LocalName + " element doesn't support text content.");

            Modifiers modifiers = new();

            foreach (var attribute in element.Attributes())
            {
                // Any string is kept as given; when the attribute is absent, Delimiter stays null.
                if (attribute.Name.LocalName == "Delimiter")
                    modifiers.Delimiter = attribute.Value;
                else
                    throw new ParserException($"Unknown {modifiers.Type} attribute: {attribute.Name.LocalName}");
            }

            return modifiers;
        }
    }
}
