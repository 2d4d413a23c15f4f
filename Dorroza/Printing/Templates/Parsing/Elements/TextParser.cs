/*
 * Builds a Text element from an XML element: its text content becomes Value, Align, Ignore and
 * Optional are read from attributes, and the rest must be style settings or Style. Empty content
 * is refused unless Ignore is true, and the injected token processor then turns Value into Tokens.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class TextParser(ITokenProcessor tokenProcessor) : StyledElementParser
    {
        private readonly ITokenProcessor _tokenProcessor = tokenProcessor;

        public override Element Parse(XElement element)
        {
            // Unlike the other parsers, this one reads the content instead of rejecting it,
            // because the content is the element's value.
            Templates.Elements.Text text = new()
            {
                Value = ParseContentText(element)
            };

            foreach (var attribute in element.Attributes())
            {
                switch (attribute.Name.LocalName)
                {
                    case "Align":
                        Alignment? align = ParseEnum<Alignment>(attribute.Value, "Align", element.Name.LocalName);

                        // A null result keeps the Left default.
                        if (align.HasValue)
                            text.Align = align.Value;

                        break;

                    case "Ignore":
                        text.Ignore = ParseBoolean(attribute.Value, "Ignore", element.Name.LocalName);
                        break;

                    case "Optional":
                        text.Optional = ParseBoolean(attribute.Value, "Optional", element.Name.LocalName);
                        break;

                    default:
                        if (!TrySetStyle(text, attribute, element.Name.LocalName))
                            throw new ParserException($"Unknown {text.Type} attribute: {attribute.Name.LocalName}");

                        break;
                }
            }

            // Checked after all attributes so Ignore takes effect wherever it appears; an empty
            // element with Ignore="true" is accepted.
            if (text.Value == string.Empty && !text.Ignore)
                throw new ParserException($"Empty {text.Type} element.");

            // Tokens come from the content text, after every attribute has been applied.
            text.Tokens = _tokenProcessor.Process(text.Value);
            return text;
        }
    }
}
