/*
 * Builds an Image from an attribute-only XML element. KeyCode1 and KeyCode2 are parsed as bytes
 * and must fall within 32 to 126 inclusive, and an omitted key keeps its 0x20 default. Text
 * content or any other attribute raises a ParserException.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class ImageParser : ElementParser
    {
        public override Element Parse(XElement element)
        {
            if (HasTextContent(element))
                throw new ParserException(element.Name.LocalName + " element doesn't support text content.");

            Image image = new();

            foreach (var attribute in element.Attributes())
            {
                switch (attribute.Name.LocalName)
                {
                    case "KeyCode1":
                        byte keyCode1 = ParseByte(attribute.Value, "KeyCode1", element.Name.LocalName);

                        // Bounds check after byte parsing: KeyCode1="31" or "127" throws, while
                        // "32" and "126" are accepted.
                        if (keyCode1 < 32 || keyCode1 > 126)
                            throw new ParserException($"Invalid KeyCode1 value in Image element: {keyCode1}");

                        image.KeyCode1 = keyCode1;
                        break;

                    case "KeyCode2":
                        byte keyCode2 = ParseByte(attribute.Value, "KeyCode2", element.Name.LocalName);

                        // Same 32 to 126 rule as KeyCode1, checked separately so the message names
                        // the failing attribute.
                        if (keyCode2 < 32 || keyCode2 > 126)
                            throw new ParserException($"Invalid KeyCode2 value in Image element: {keyCode2}");

                        image.KeyCode2 = keyCode2;
                        break;

                    default:
                        // Image takes no style attributes, so Bold or Style on it also ends here.
                        throw new ParserException($"Unknown {image.Type} attribute: {attribute.Name.LocalName}");
                }
            }

            return image;
        }
    }
}
