/*
 * Turns a template string into a Body tree: XmlProcessor rewrites and parses the XML, then
 * TemplateBuilder builds and validates the elements.
 */
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Templates.Parsing
{
    internal class PrintTemplateBodyParser : IPrintTemplateBodyParser
    {
        private readonly IXmlProcessor _xmlProcessor;
        private readonly ITemplateBuilder _templateBuilder;

        public PrintTemplateBodyParser(IXmlProcessor xmlProcessor, ITemplateBuilder templateBuilder)
        {
            _templateBuilder = templateBuilder;
            _xmlProcessor = xmlProcessor;
        }

        public Body Parse(string template)
        {
            // Null and "" fail here. Whitespace-only input reaches XmlProcessor and fails there as
            // invalid XML.
            if (string.IsNullOrEmpty(template))
            {
                throw new ParserException("Body cannot be empty.");
            }

            var xmlDocument = _xmlProcessor.ProcessXml(template);

            return _templateBuilder.Build(xmlDocument);
        }
    }
}
