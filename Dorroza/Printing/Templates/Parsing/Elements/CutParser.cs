/*
 * Builds a Cut from a Cut element that may carry only a Full attribute and no text.
 */
using Dorroza.Printing.Templates.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class CutParser : ElementParser
    {
        public override Element Parse(XElement element)
        {
            if (HasTextContent(element))
            {
                throw new ParserException($"{element.Name.LocalName} element doesn't support text content.");
            }

            Cut cut = new();

            foreach (var attribute in element.Attributes())
            {
                if (attribute.Name.LocalName == "Full")
                {
                    // bool.TryParse ignores case, so "True" and "false" both work. A bare Full has
                    // already been rewritten by XmlProcessor to Full="true". When the attribute is
                    // absent, Full keeps whatever value the Cut object starts with.
                    cut.Full = ParseBoolean(attribute.Value, "Full", element.Name.LocalName);
                }
                else
                {
                    throw new ParserException($"Unknown {cut.Type} attribute: {attribute.Name.LocalName}");
                }
            }

            return cut;
        }
    }
}
