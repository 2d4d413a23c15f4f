using System.Text;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ingestion.Printer.Commands;

/// <summary>
/// The returned data of <c>GS I</c> varies by printer model. Query each model for details.
/// <para>For the 80mm models:</para>
/// <list type="bullet">
/// <item>n = 1: model number</item>
/// <item>n = 2: type ID</item>
/// <item>n = 3: ROM version</item>
/// </list>
/// <para>For the 30mm models:</para>
/// <item>n = 65: printer model ID</item>
/// <item>n = 66: manufacturer ID</item>
/// <item>n = 67: printer model name string and version</item>
/// <item>n = 68: serial number</item>
/// <item>n = 69: reserved</item>
/// <item>n = 112: firmware model name</item>
/// <item>n = 113: firmware version</item>
/// </summary>
internal class TransmitPrinterIdCommand(ILogger<PrinterIngestor> logger) : ICommand
{
    private readonly ILogger _logger = logger;

    public byte[] Code { get; } = [0x1D, 0x49];

    public byte[] Execute(byte[] data)
    {
        // Tries the numeric IDs first and then the text information; for example, 'A' (65) is not
        // among the IDs, so it falls through.
        byte n = data[2];

        var returnValue = GetPrinterId(n);

        if (returnValue == null)
        {
            returnValue = GetPrinterInformationB(n);

            if (returnValue == null)
            {
                // An unknown n gets no reply at all rather than an error frame.
                _logger.LogError("Unsupported n value of {n} for GS I command.", n);
                return [];
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Accepts either the binary value or the ASCII digit for each ID.
    /// </summary>
    private static byte[]? GetPrinterId(byte n)
    {
        if (n == 1 || n == '1')
        {
            return [32];
        }
        else if (n == 2 || n == '2')
        {
            return [2];
        }
        else if (n == 3 || n == '3')
        {
            return [1];
        }

        return null;
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }

    /// <summary>
    /// Frames the text as 0x5F, then the ASCII bytes, then NUL; for example, "0" becomes 5F 30 00.
    /// </summary>
    private static byte[]? GetPrinterInformationB(byte n)
    {
        string? information = GetPrinterInformationBValue(n);
        if (information == null)
        {
            return null;
        }

        // Two extra bytes are allocated for the header and the terminator.
        var returnValue = new byte[information.Length + 2];
        returnValue[0] = 0x5F;

        // An empty value still produces the two-byte frame 5F 00.
        if (information != string.Empty)
        {
            Encoding.ASCII.GetBytes(information, 0, information.Length, returnValue, 1);
        }

        returnValue[^1] = 0; // null-terminating character.
        return returnValue;
    }

    /// <summary>
    /// Returns null for any n without a defined value.
    /// </summary>
    private static string? GetPrinterInformationBValue(byte n)
    {
        if (n == 'A')
        {
            return "60.08 ESC/POS";
        }
        else if (n == 'B')
        {
            return "EPSON";
        }
        else if (n == 'C')
        {
            return "TM-T88VII";
        }
        else if (n == 'D')
        {
            return "X9XQ004101";
        }
        else if (n == 'E')
        {
            return string.Empty;
        }
        else if (n == 'p')
        {
            return "0";
        }
        else if (n == 'q')
        {
            return "1";
        }

        return null;
    }
}
