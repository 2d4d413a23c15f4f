/*
 * Turns the root Body element into a Body object. It rejects non-whitespace text directly inside
 * the element, checks PaperWidth against a fixed set of values and stores WrapSuffix as written.
 * Every other attribute goes to the shared style handling. Child elements are not read here;
 * TemplateBuilder adds them afterwards.
 */
using System.Xml.Linq;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class BodyParser : StyledElementParser
    {
        public override Element Parse(XElement element)
        {
            if (HasTextContent(element))
            {
                throw new ParserException($"{element.Name.LocalName} element doesn't support text content.");
            }

            var body = new Body();

            foreach (XAttribute attribute in element.Attributes())
            {
                string attributeValue;
                switch (attribute.Name.LocalName)
                {
                    case "PaperWidth":
                        attributeValue = attribute.Value;
                        var paperWidth = ParseDouble(attributeValue, "PaperWidth", element.Name.LocalName);
                        // The parsed number must equal one listed value exactly: "80.0" parses to
                        // 80 and passes, while "80.1" or "60" throws.
                        switch (paperWidth)
                        {
                            case 80D:
                            case 76D:
                            case 69.5:
                            case 58D:
                            case 57.5:
                            case 40D:
                                break;
                            default:
                                throw new ParserException($"Invalid PaperWidth value in Body element: {paperWidth}");
                        }

                        body.PaperWidth = paperWidth;
                        break;
                    case "WrapSuffix":
                        body.WrapSuffix = attribute.Value;
                        break;
                    default:
                        // TrySetStyle from the base class decides whether the attribute is a style
                        // setting. A false result means the name is neither a Body attribute nor a
                        // style one.
                        if (!TrySetStyle(body, attribute, element.Name.LocalName))
                        {
                            throw new ParserException($"Unknown {body.Type} attribute: {attribute.Name.LocalName}");
                        }

                        break;
                }
            }

            return body;
        }
    }
}
