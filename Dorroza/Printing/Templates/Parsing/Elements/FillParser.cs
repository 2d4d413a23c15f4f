/*
 * Builds a Fill from its decoded text and its style attributes. Unlike most parsers here, it
 * requires text content.
 */
using Dorroza.Printing.Templates.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class FillParser : StyledElementParser
    {
        public override Element Parse(XElement element)
        {
            var fill = new Fill
            {
                Text = ParseContentText(element)
            };

            // Only a fully empty element fails. Because whitespace is kept when the XML is loaded,
            // "<Fill> </Fill>" gives the text " " and passes.
            if (fill.Text == string.Empty)
            {
                throw new ParserException($"Empty {fill.Type} element.");
            }

            foreach (var attribute in element.Attributes())
            {
                if (!TrySetStyle(fill, attribute, element.Name.LocalName))
                {
                    throw new ParserException($"Unknown {fill.Type} attribute: {attribute.Name.LocalName}");
                }
            }

            return fill;
        }
    }
}
