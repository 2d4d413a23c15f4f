/*
 * Builds a QRCode from an XML element's attributes. Align, ErrorCorrectionLevel and Function are
 * parsed as enums and replace the defaults only when a value comes back; Size must be 1 to 16;
 * Data is kept as written. After all attributes are read, empty Data without a Function is
 * rejected, and the injected token processor turns Data into Tokens.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing.Elements;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing.Elements
{
    internal class QRCodeParser(ITokenProcessor tokenProcessor) : ElementParser
    {
        /// <summary>
        /// Set once from the constructor and used at the end of each Parse call.
        /// </summary>
        private readonly ITokenProcessor _tokenProcessor = tokenProcessor;

        public override Element Parse(XElement element)
        {
            QRCode qrCode = new();

            foreach (var attribute in element.Attributes())
            {
                switch (attribute.Name.LocalName)
                {
                    case "Align":
                        Alignment? align = ParseEnum<Alignment>(attribute.Value, "Align", element.Name.LocalName);

                        // A null result leaves the Center default in place.
                        if (align.HasValue)
                            qrCode.Align = align.Value;

                        break;

                    case "Data":
                        qrCode.Data = attribute.Value;
                        break;

                    case "ErrorCorrectionLevel":
                        ErrorCorrectionLevel? ecl = ParseEnum<ErrorCorrectionLevel>(attribute.Value, "ErrorCorrectionLevel", element.Name.LocalName);

                        if (ecl.HasValue)
                            qrCode.ErrorCorrectionLevel = ecl.Value;

                        break;

                    case "Function":
                        QRCodeFunction? function = ParseEnum<QRCodeFunction>(attribute.Value, "Function", element.Name.LocalName);

                        if (function.HasValue)
                            qrCode.Function = function.Value;

                        break;

                    case "Size":
                        byte size = ParseByte(attribute.Value, "Size", element.Name.LocalName);

                        // Size outside 1 to 16 throws; for example, Size="0" or Size="17" fails,
                        // while the default 6 needs no attribute.
                        if (size < 1 || size > 16)
                            throw new ParserException($"Invalid Size value in {element.Name} element: {size}");

                        qrCode.Size = size;
                        break;

                    default:
                        throw new ParserException($"Unknown {qrCode.Type} attribute: {attribute.Name.LocalName}");
                }
            }

            // Runs after the loop so attribute order does not matter: Data="" with
            // Function="ReadyOrder" passes, but Data="" alone throws.
            if (qrCode.Data == string.Empty && qrCode.Function == QRCodeFunction.None)
                throw new ParserException($"Data value is missing.");

            // Tokens are derived from the final Data value, after every attribute has been
            // applied.
            qrCode.Tokens = _tokenProcessor.Process(qrCode.Data);
            return qrCode;
        }
    }
}
