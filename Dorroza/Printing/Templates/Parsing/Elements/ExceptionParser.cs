/*
 * Builds an Exception element from its Label, Value and ValueLines attributes, rejecting text
 * content and any other attribute. Value is either the literal "{Ignore}" or exactly one
 * replaceable reference. That reference is split by the shared tokenizer and checked against the
 * replaceable registry before its name is stored.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Replaceables;
using System.Xml.Linq;
using Exception = Dorroza.Printing.Templates.Elements.Exception;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class ExceptionParser : ElementParser
    {
        private readonly IReplaceableRegistry _replaceableRegistry;
        private readonly ITextTokenizer _tokenizer;

        public ExceptionParser(ITextTokenizer tokenizer, IReplaceableRegistry replaceableRegistry)
        {
            _replaceableRegistry = replaceableRegistry;
            _tokenizer = tokenizer;
        }

        public override Element Parse(XElement element)
        {
            if (HasTextContent(element))
            {
                throw new ParserException($"{element.Name.LocalName} element doesn't support text content.");
            }

            var exception = new Exception();

            foreach (var attribute in element.Attributes())
            {
                switch (attribute.Name.LocalName)
                {
                    case "Label":
                        exception.Label = attribute.Value;
                        break;
                    case "Value":
                        ProcessValue(exception, attribute.Value);
                        break;
                    case "ValueLines":
                        // Only int.TryParse is applied, so any Int32, zero or negative included,
                        // is accepted.
                        exception.ValueLines = ParseInt32(attribute.Value, "ValueLines", element.Name.LocalName);
                        break;
                    default:
                        throw new ParserException($"Unknown {exception.Type} attribute: {attribute.Name.LocalName}");
                }
            }

            return exception;
        }

        /// <summary>
        /// HasValue is set first, so a Value attribute counts as present even when it says to
        /// ignore the value.
        /// </summary>
        private void ProcessValue(Exception exception, string value)
        {
            exception.HasValue = true;
            // This compares the raw string before tokenizing. "{ignore}" falls through, tokenizes
            // to the unregistered name "ignore" and throws.
            if (value == "{Ignore}")
            {
                exception.IgnoreValue = true;
            }
            else
            {
                var tokens = _tokenizer.Tokenize(value);

                // "{Table}" yields one replaceable token "Table" and passes. "Table", "{Table} x"
                // and "{A}{B}" yield a literal token or more than one token, so they throw.
                if (tokens.Count != 1 || !tokens[0].IsReplaceable)
                {
                    throw new ParserException($"Invalid {exception.Type} value: {value}");
                }

                var textToken = tokens[0];
                if (_replaceableRegistry.GetReplaceable(textToken.Value) == null)
                {
                    throw new ParserException($"Invalid replaceable '{textToken.Value}' in {exception.Type}.");
                }

                exception.Replaceable = tokens[0].Value;
            }
        }
    }
}
