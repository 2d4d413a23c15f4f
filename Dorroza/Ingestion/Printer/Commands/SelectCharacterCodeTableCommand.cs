/*
 * Reads the table number n after the two-byte code, maps it to a code page and hands that code
 * page to the document builder.
 */
using Dorroza.Ingestion.Printer.Documents;
using Microsoft.Extensions.Logging;

namespace Dorroza.Ingestion.Printer.Commands;

internal class SelectCharacterCodeTableCommand(
    IDocumentBuilder documentBuilder,
    ILogger<PrinterIngestor> logger) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;
    private readonly ILogger _logger = logger;

    public byte[] Code { get; } = [0x1B, 0x74];

    public byte[] Execute(byte[] data)
    {
        byte n = data[2];

        // When n has no mapping, the error is logged and SetCodePage is not called. The builder's
        // current code page is left unchanged, and the caller still gets an empty reply.
        int? codePage = GetCodePage(n);
        if (codePage == null)
        {
            _logger.LogError("Character code table {Number} is not supported.", n);
        }
        else
        {
            _documentBuilder.SetCodePage((int)codePage);
        }

        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return 1;
    }

    /// <summary>
    /// Maps table 0 to 437, 15 to 28597 and 16 to 1252, the same numbers as in CodePageId. Every
    /// other value gives null.
    /// </summary>
    private static int? GetCodePage(byte n)
    {
        switch (n)
        {
            case 0:
                return 437;
            case 15:
                return 28597;
            case 16:
                return 1252;
            default:
                return null;
        }
    }
}
