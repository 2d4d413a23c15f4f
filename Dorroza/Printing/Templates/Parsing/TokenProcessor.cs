/*
 * Tokenizes text for elements that allow replaceables and rejects the text if any replaceable name
 * is not in the registry. Literal tokens pass unchecked.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Replaceables;

namespace Dorroza.Printing.Templates.Parsing
{
    internal class TokenProcessor : ITokenProcessor
    {
        private readonly IReplaceableRegistry _replaceableRegistry;
        private readonly ITextTokenizer _tokenizer;

        public TokenProcessor(ITextTokenizer tokenizer, IReplaceableRegistry replaceableRegistry)
        {
            _replaceableRegistry = replaceableRegistry;
            _tokenizer = tokenizer;
        }

        public TextToken[] Process(string? value)
        {
            // Null or empty input gives an empty array without calling the tokenizer.
            if (string.IsNullOrEmpty(value))
            {
                return [];
            }

            var tokens = _tokenizer.Tokenize(value);

            // checks that every replaceable is known
            foreach (var textToken in tokens.Where(i => i.IsReplaceable))
            {
                // "Table {Tabel}" fails here, since only the exact name "Table" is registered.
                if (_replaceableRegistry.GetReplaceable(textToken.Value) == null)
                {
                    throw new ParserException($"Invalid replaceable '{textToken.Value}' in text '{value}'.");
                }
            }

            return tokens.ToArray();
        }
    }
}
