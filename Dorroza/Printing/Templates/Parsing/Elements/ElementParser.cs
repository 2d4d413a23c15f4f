/*
 * Base class holding the checks the element parsers share: finding stray text, reading element
 * text and converting attribute strings to typed values. Every conversion helper throws a
 * ParserException with the same "Invalid X value in Y element" message, so one bad value stops the
 * whole template parse.
 */
using Dorroza.Printing.Templates.Elements;
using System.Globalization;
using System.Net;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal abstract class ElementParser : IElementParser
    {
        public abstract Element Parse(XElement element);

        /// <summary>
        /// Only text nodes directly under the element count, and whitespace-only ones are ignored.
        /// Indentation kept by PreserveWhitespace therefore does not trip the check.
        /// </summary>
        protected static bool HasTextContent(XElement element)
        {
            return element.Nodes()
                .Where(n => n.NodeType == System.Xml.XmlNodeType.Text && n.ToString().Trim() != string.Empty)
                .Any();
        }

        protected static bool ParseBoolean(string value, string propertyName, string elementName)
        {
            if (bool.TryParse(value, out bool b))
            {
                return b;
            }

            throw new ParserException($"Invalid {propertyName} value in {elementName} element: {value}");
        }

        /// <summary>
        /// Accepts 0 to 255 only, so "256" or "-1" throws.
        /// </summary>
        protected static byte ParseByte(string value, string propertyName, string elementName)
        {
            if (byte.TryParse(value, out byte b))
            {
                return b;
            }

            throw new ParserException($"Invalid {propertyName} value in {elementName} element: {value}");
        }

        protected static string ParseContentText(XElement element)
        {
            // The text is decoded once more, so entity text such as "&amp;amp;" left after XML
            // parsing becomes "&".
            return element.Value != string.Empty ? WebUtility.HtmlDecode(element.Value) : element.Value;
        }

        /// <summary>
        /// AllowThousands lets "1,000" parse as 1000.
        /// </summary>
        public static double ParseDouble(string value, string propertyName, string elementName)
        {
            // Uses the invariant culture, so "69.5" parses the same on every system.
            if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double d))
            {
                return d;
            }

            throw new ParserException($"Invalid {propertyName} value in {elementName} element: {value}");
        }

        /// <summary>
        /// Enum.TryParse is called without ignoreCase, so names must match case exactly. The method
        /// returns a value or throws; it never returns null.
        /// </summary>
        protected static T? ParseEnum<T>(string value, string propertyName, string elementName) where T : struct
        {
            if (Enum.TryParse(value, out T @enum))
            {
                return @enum;
            }

            throw new ParserException($"Invalid {propertyName} value in {elementName} element: {value}");
        }

        protected static int ParseInt32(string value, string propertyName, string elementName)
        {
            if (int.TryParse(value, out int i))
            {
                return i;
            }

            throw new ParserException($"Invalid {propertyName} value in {elementName} element: {value}");
        }
    }
}
