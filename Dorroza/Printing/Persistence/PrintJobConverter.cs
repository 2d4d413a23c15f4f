/*
 * Converts between in-memory print jobs and their stored PrintJobInfo form, where the document is
 * kept as serialized text. Writing records the serializer's current Version next to the text, and
 * reading passes that stored version back to Deserialize along with the text.
 */
using Dorroza.Printing.Documents;

namespace Dorroza.Printing.Persistence;

class PrintJobConverter : IPrintJobConverter
{
    private readonly IDocumentSerializer _documentSerializer;

    public PrintJobConverter(IDocumentSerializer documentSerializer)
    {
        _documentSerializer = documentSerializer;
    }

    public PrintJob GetPrintJob(PrintJobInfo printJobInfo)
    {
        // Document
        var document = _documentSerializer.Deserialize(printJobInfo.Document, printJobInfo.Version);
        // PrintJob
        return new PrintJob
        {
            Document = document,
            Id = printJobInfo.Id,
            Printer = printJobInfo.Printer,
            Time = printJobInfo.Time
        };
    }

    /// <summary>
    /// This method is generic over the PrintJobInfo subtype, so the same mapping fills both queue
    /// row types the repository uses, PrintingPrintJobInfo and RoutingPrintJobInfo.
    /// </summary>
    public T GetPrintJobInfo<T>(PrintJob printJob) where T : PrintJobInfo, new()
    {
        // Document
        var document = _documentSerializer.Serialize(printJob.Document, false);
        // PrintJobInfo
        return new T
        {
            Document = document,
            Id = printJob.Id,
            Printer = printJob.Printer,
            Time = printJob.Time,
            Version = _documentSerializer.Version
        };
    }
}
