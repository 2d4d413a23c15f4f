/*
 * Builds a Feed from an element that takes no text and at most a Count attribute.
 */
using Dorroza.Printing.Templates.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class FeedParser : ElementParser
    {
        public override Element Parse(XElement element)
        {
            if (HasTextContent(element))
            {
                throw new ParserException($"{element.Name.LocalName} element doesn't support text content.");
            }

            var feed = new Feed();

            foreach (var attribute in element.Attributes())
            {
                if (attribute.Name.LocalName == "Count")
                {
                    var count = ParseInt32(attribute.Value, "Count", element.Name.LocalName);
                    // Count must lie between 1 and 10 inclusive: "10" passes, while "0" or "11"
                    // throws. Without the attribute, Count keeps whatever the Feed object starts
                    // with.
                    if (count < 1 || count > 10)
                    {
                        throw new ParserException($"Invalid Count value in Feed element: {count}");
                    }

                    feed.Count = count;
                }
                else
                {
                    throw new ParserException($"Unknown {feed.Type} attribute: {attribute.Name.LocalName}");
                }
            }

            return feed;
        }
    }
}
