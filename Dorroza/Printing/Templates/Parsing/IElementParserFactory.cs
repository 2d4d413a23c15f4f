/*
 * Returns the element parser for a given XML element name.
 */
using Dorroza.Printing.Templates.Parsing.Elements;

namespace Dorroza.Printing.Templates.Parsing
{
    internal interface IElementParserFactory
    {
        IElementParser Create(string elementName);
    }
}
