/*
 * Turns an XML string into an XDocument, the input that ITemplateBuilder takes.
 */
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing
{
    internal interface IXmlProcessor
    {
        XDocument ProcessXml(string xml);
    }
}
