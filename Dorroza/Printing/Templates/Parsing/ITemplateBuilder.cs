/*
 * Turns an already loaded XML document into a Body tree.
 */
using Dorroza.Printing.Templates.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing
{
    internal interface ITemplateBuilder
    {
        Body Build(XDocument xmlDocument);
    }
}
