/*
 * Public entry point that turns a template string into its Body tree.
 */
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Templates.Parsing
{
    public interface IPrintTemplateBodyParser
    {
        Body Parse(string template);
    }
}
