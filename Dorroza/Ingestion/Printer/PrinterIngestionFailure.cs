/*
 * Pairs a failed printer document with its reason; PrinterIngestor passes it to IngestionFailed
 * subscribers.
 */
using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer;

public class PrinterIngestionFailure : IIngestionFailure
{
    private readonly Document _document;
    private readonly PrinterIngestionFailureReason _reason;

    public PrinterIngestionFailure(PrinterIngestionFailureReason reason, Document document)
    {
        _document = document;
        _reason = reason;
    }

    public Document Document
    {
        get { return _document; }
    }

    public PrinterIngestionFailureReason Reason
    {
        get { return _reason; }
    }
}
