using Dorroza.Ingestion.Printer.Documents;
using Dorroza.Ingestion.Printer.Processing;

namespace Dorroza.Ingestion.Printer.Commands;

/// <summary>
/// GS V: the paper cut ends a ticket, so the document built so far is queued for ingestion and the
/// builder starts the next one.
/// </summary>
internal class CutCommand(IDocumentBuilder documentBuilder, IDocumentProcessor documentProcessor) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;
    private readonly IDocumentProcessor _documentProcessor = documentProcessor;

    public byte[] Code { get; } = [0x1D, 0x56];

    public byte[] Execute(byte[] data)
    {
        var document = _documentBuilder.Build();

        // A cut with nothing printed before it makes no document.
        if (document.Lines.Count > 0)
            _documentProcessor.Queue(document);

        return [];
    }

    /// <summary>
    /// Modes 0, 1, 48 and 49 take only m; the feed-and-cut modes (65 and up) add n. Until m has
    /// arrived one byte is asked for.
    /// </summary>
    public int GetPayloadLength(byte[] data)
    {
        return data.Length > 2 && data[2] >= 65 ? 2 : 1;
    }
}
