/*
 * Turns one XML element into its template Element.
 */
using Dorroza.Printing.Templates.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal interface IElementParser
    {
        Element Parse(XElement element);
    }
}
