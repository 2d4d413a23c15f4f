/*
 * Creates an empty Exceptions container that allows neither attributes nor text; TemplateBuilder
 * adds its children afterwards.
 */
using Dorroza.Printing.Templates.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class ExceptionsParser : ElementParser
    {
        public override Element Parse(XElement element)
        {
            if (HasTextContent(element))
            {
                throw new ParserException($"{element.Name.LocalName} element doesn't support text content.");
            }

            // Any attribute fails here, including a bare name that XmlProcessor has already turned
            // into name="true".
            if (element.Attributes().Any())
            {
                throw new ParserException($"{element.Name.LocalName} element doesn't support attributes.");
            }

            return new Exceptions();
        }
    }
}
