/*
 * Builds a Modifier from an XML element whose attributes may only be style settings or Style; text
 * content is rejected.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class ModifierParser : StyledElementParser
    {
        public override Element Parse(XElement element)
        {
            if (HasTextContent(element))
                throw new ParserException(element.Name.LocalName + " element doesn't support text content.");

            Modifier modifier = new();

            foreach (var attribute in element.Attributes())
            {
                // A false return means the name matched no style attribute; for example, Delimiter
                // belongs on Modifiers and fails here.
                if (!TrySetStyle(modifier, attribute, element.Name.LocalName))
                    throw new ParserException($"Unknown {modifier.Type} attribute: {attribute.Name.LocalName}");
            }

            return modifier;
        }
    }
}
