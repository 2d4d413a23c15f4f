/*
 * Splits text, which may be null, into a list of tokens.
 */
using Dorroza.Printing.Templates.Elements;
using System.Collections.Generic;

namespace Dorroza.Printing.Templates.Parsing
{
    internal interface ITextTokenizer
    {
        List<TextToken> Tokenize(string? text);
    }
}
