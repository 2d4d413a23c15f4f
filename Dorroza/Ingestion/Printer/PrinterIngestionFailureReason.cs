/*
 * Lists the reasons a printer ingestion can fail.
 */
namespace Dorroza.Ingestion.Printer;

public enum PrinterIngestionFailureReason
{
    NoTemplate,
    TemplateMismatch,
    Unknown
}
