/*
 * Print job record that adds nothing to PrintJobInfo but has its own Printing set.
 */
namespace Dorroza.Printing.Persistence;

internal class PrintingPrintJobInfo : PrintJobInfo
{
}
