/*
 * Turns a parsed XML document into an element tree rooted at Body, then checks style usage across
 * the whole tree. Each XML element is parsed by the parser the factory returns for its local name.
 * Children are built depth-first and attached to their parent, whose AddElement decides what it
 * accepts. Style checks run only after the full tree is built, so they do not depend on where in
 * the XML an element that names a style appears.
 */
using Dorroza.Printing.Templates.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing
{
    internal class TemplateBuilder : ITemplateBuilder
    {
        private readonly IElementParserFactory _elementParserFactory;

        public TemplateBuilder(IElementParserFactory elementParserFactory)
        {
            _elementParserFactory = elementParserFactory;
        }

        public Body Build(XDocument xmlDocument)
        {
            // The root is parsed on its own here. An unknown root name gives null and any other
            // element type gives a non-Body; both fail this check.
            if (ParseElement(xmlDocument.Root!) is not Body body)
            {
                throw new ParserException("Root element is not Body element.");
            }

            AddElements(body, xmlDocument.Root!.Elements());

            ValidateStyleUsage(body);

            return body;
        }

        private void AddElements(Element parentElement, IEnumerable<XElement> xElements)
        {
            // This is reached only for the root and for elements that have XML children, so a leaf
            // such as Cut never needs to be a parent.
            if (parentElement is not IParent parentAsParent)
            {
                throw new ParserException($"Element {parentElement.Type} does not support child elements.");
            }

            foreach (var xElement in xElements)
            {
                var element =
                    ParseElement(xElement)
                    ?? throw new ParserException($"Element {xElement.Name.LocalName} is unknown.");

                var xChildElements = xElement.Elements();

                // Children are attached before the element itself is added, so AddElement always
                // receives a fully built subtree.
                if (xChildElements.Any())
                {
                    AddElements(element, xChildElements);
                }

                var addElementResult = parentAsParent.AddElement(element);

                // Results other than these two let the loop go on to the next sibling.
                if (addElementResult == AddElementResult.NotSupported)
                {
                    throw new ParserException($"Element {element.Type} cannot be added to {parentElement.Type}.");
                }
                else if (addElementResult == AddElementResult.Duplicate)
                {
                    throw new ParserException($"Element {parentElement.Type} already contains an element of type {element.Type}.");
                }
            }
        }

        private Element? ParseElement(XElement xElement)
        {
            return _elementParserFactory.Create(xElement.Name.LocalName)?.Parse(xElement);
        }

        private static void ValidateStyleUsage(Body body)
        {
            // Keys use the default ordinal, case-sensitive comparison, so "Big" and "big" count as
            // two different styles.
            Dictionary<string, Style> styleLookup = [];

            foreach (var style in body.Styles)
            {
                if (styleLookup.ContainsKey(style.Name))
                {
                    throw new ParserException($"Style '{style.Name}' is defined more than once.");
                }

                styleLookup.Add(style.Name, style);
            }

            ValidateStyleReferences(body, styleLookup);
        }

        private static void ValidateStyleReferences(Element element, Dictionary<string, Style> styleLookup)
        {
            if (element is StyledElement styledElement and { Style: not null }
                && !styleLookup.ContainsKey(styledElement.Style))
            {
                throw new ParserException($"Style '{styledElement.Style}' referenced by {styledElement.Type} element is not defined.");
            }

            if (element is IParent parentElement)
            {
                foreach (var childElement in parentElement.Elements)
                {
                    ValidateStyleReferences(childElement, styleLookup);
                }
            }
        }
    }
}
