/*
 * Turns a string into tokens; TextParser and QRCodeParser call it after reading attributes.
 */
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Templates.Parsing
{
    internal interface ITokenProcessor
    {
        TextToken[] Process(string value);
    }
}
