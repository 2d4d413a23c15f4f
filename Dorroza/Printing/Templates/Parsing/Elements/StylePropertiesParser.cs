/*
 * Shared attribute handling for elements that carry style settings. One helper maps each known
 * style attribute to its property, parsing booleans, integers and Underline values and enforcing
 * ranges: Color and Font 1 to 2, Height and Width 1 to 8. Derived parsers call it and decide what
 * an unrecognised name means.
 */
using Dorroza.Printing.Templates.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal abstract class StylePropertiesParser : ElementParser
    {
        /// <summary>
        /// Returns true when it consumed the attribute and false when the name is not a style
        /// setting; an out-of-range value throws rather than returning false.
        /// </summary>
        protected static bool TrySetStyle(StyleProperties styleProperties, XAttribute attribute, string elementName)
        {
            switch (attribute.Name.LocalName)
            {
                case "Bold":
                    styleProperties.Bold = ParseBoolean(attribute.Value, "Bold", elementName);
                    return true;

                case "Color":
                    int color = ParseInt32(attribute.Value, "Color", elementName);

                    // Color="3" throws Invalid Color value in Text element: 3, with the element
                    // name supplied by the caller.
                    if (color < 1 || color > 2)
                        throw new ParserException($"Invalid Color value in {elementName} element: {color}");

                    styleProperties.Color = color;
                    return true;

                case "DoubleStrike":
                    styleProperties.DoubleStrike = ParseBoolean(attribute.Value, "DoubleStrike", elementName);
                    return true;

                case "Font":
                    int font = ParseInt32(attribute.Value, "Font", elementName);

                    if (font < 1 || font > 2)
                        throw new ParserException($"Invalid Font value in {elementName} element: {font}");

                    styleProperties.Font = font;
                    return true;

                case "Height":
                    int height = ParseInt32(attribute.Value, "Height", elementName);

                    // Height and Width share the 1 to 8 range; Height="8" is kept, and Height="0"
                    // throws.
                    if (height < 1 || height > 8)
                        throw new ParserException($"Invalid Height value in {elementName} element: {height}");

                    styleProperties.Height = height;
                    return true;

                case "Reverse":
                    styleProperties.Reverse = ParseBoolean(attribute.Value, "Reverse", elementName);
                    return true;

                case "Smooth":
                    styleProperties.Smooth = ParseBoolean(attribute.Value, "Smooth", elementName);
                    return true;

                case "Underline":
                    // The nullable result is stored as is, so a null from ParseEnum leaves
                    // Underline null.
                    styleProperties.Underline = ParseEnum<Underline>(attribute.Value, "Underline", elementName);
                    return true;

                case "Width":
                    int width = ParseInt32(attribute.Value, "Width", elementName);

                    if (width < 1 || width > 8)
                        throw new ParserException($"Invalid Width value in {elementName} element: {width}");

                    styleProperties.Width = width;
                    return true;

                default:
                    // Nothing is changed on this path, so the caller can try its own attributes or
                    // report the name.
                    return false;
            }
        }
    }
}
