/*
 * Returns a cloned document whose block texts have "{PrinterName}" replaced by the given printer's
 * name.
 */
using Dorroza.Printing.Documents;
using Dorroza.Printing.Printer;

namespace Dorroza.Printing.Processing;

internal sealed class PrinterFormatter : IPrinterFormatter
{
    public Document Format (Document document, IPrinter printer)
    {
        var formatted = document.Clone();
        foreach (var line in formatted.Lines)
        {
            FormatLine(line, printer);
        }
        return formatted;
    }

    private static void FormatLine (Line line, IPrinter printer)
    {
        // Lines without blocks are skipped; text outside blocks is not touched.
        if (line.Blocks is not null)
        {
            foreach (var block in line.Blocks)
            {
                block.Text = FillPlaceholders(block.Text, printer);
            }
        }
    }

    private static string FillPlaceholders (string text, IPrinter printer)
    {
        return text.Replace("{PrinterName}", printer.Name);
    }
}
