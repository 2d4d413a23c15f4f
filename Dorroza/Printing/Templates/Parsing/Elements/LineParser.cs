/*
 * Builds a Line from an XML element. Ignore and Optional are read as booleans, any other attribute
 * goes through the styled element helper, and unmatched names abort with a ParserException naming
 * the attribute, such as Unknown Line attribute: Foo.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class LineParser : StyledElementParser
    {
        public override Element Parse(XElement element)
        {
            // Bare text is refused; Line content comes from Fill and Text children instead.
            if (HasTextContent(element))
                throw new ParserException(element.Name.LocalName + " element doesn't support text content.");

            Line line = new();

            foreach (var attribute in element.Attributes())
            {
                switch (attribute.Name.LocalName)
                {
                    case "Ignore":
                        line.Ignore = ParseBoolean(attribute.Value, "Ignore", element.Name.LocalName);
                        break;

                    case "Optional":
                        line.Optional = ParseBoolean(attribute.Value, "Optional", element.Name.LocalName);
                        break;

                    default:
                        // The helper accepts both shared style settings and Style, and returns
                        // false only for names it does not know.
                        if (!TrySetStyle(line, attribute, element.Name.LocalName))
                            throw new ParserException($"Unknown {line.Type} attribute: {attribute.Name.LocalName}");

                        break;
                }
            }

            return line;
        }
    }
}
