/*
 * Maps PrintJob to and from PrintJobInfo; the target subtype needs a parameterless constructor.
 */
namespace Dorroza.Printing.Persistence;

interface IPrintJobConverter
{
  PrintJob GetPrintJob(PrintJobInfo printJobInfo);

  T GetPrintJobInfo<T>(PrintJob printJob) where T : PrintJobInfo, new();
}
