/*
 * Stored shape of a print job: the document as serialized text, plus the serializer version it was
 * written with.
 */
namespace Dorroza.Printing.Persistence;

class PrintJobInfo
{
    public string Document
    {
        get; set;
    }

    public Guid Id
    {
        get; set;
    }

    public int Printer
    {
        get; set;
    }

    public DateTimeOffset Time
    {
        get; set;
    }

    public int Version
    {
        get; set;
    }
}
