/*
 * Maps an XML element's local name to a new parser for that element kind. The shared tokenizer,
 * replaceable registry and token processor go only to the parsers that split or check text.
 * TemplateBuilder calls Create once per XML element, so every element is parsed by a parser object
 * of its own.
 */
using Dorroza.Printing.Templates.Parsing.Elements;
using Dorroza.Printing.Templates.Replaceables;

namespace Dorroza.Printing.Templates.Parsing
{
    internal class ElementParserFactory : IElementParserFactory
    {
        private readonly IReplaceableRegistry _replaceableRegistry;
        private readonly ITextTokenizer _tokenizer;
        private readonly ITokenProcessor _tokenProcessor;

        public ElementParserFactory(
            ITextTokenizer tokenizer,
            IReplaceableRegistry replaceableRegistry,
            ITokenProcessor tokenProcessor)
        {
            _tokenizer = tokenizer;
            _replaceableRegistry = replaceableRegistry;
            _tokenProcessor = tokenProcessor;
        }

        public IElementParser? Create(string elementName)
        {
            // Names must match exactly, including case, so "text" gives null. TemplateBuilder
            // reports a null result as an unknown element, and a root with an unknown name fails
            // its Body check.
            return elementName switch
            {
                "Body" => new BodyParser(),
                "Cut" => new CutParser(),
                "Exception" => new ExceptionParser(_tokenizer, _replaceableRegistry),
                "Exceptions" => new ExceptionsParser(),
                "Feed" => new FeedParser(),
                "Fill" => new FillParser(),
                "Group" => new GroupParser(),
                "Image" => new ImageParser(),
                "Item" => new ItemParser(),
                "Items" => new ItemsParser(),
                "Line" => new LineParser(),
                "Modifier" => new ModifierParser(),
                "Modifiers" => new ModifiersParser(),
                "QRCode" => new QRCodeParser(_tokenProcessor),
                "Style" => new StyleParser(),
                "Text" => new TextParser(_tokenProcessor),
                _ => null
            };
        }
    }
}
