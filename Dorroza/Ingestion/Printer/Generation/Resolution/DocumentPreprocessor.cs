/*
 * Removes a one-character indent when the whole document is indented. IsIndented requires every
 * left-aligned, non-empty first block to start with a space or tab, and only then is a clone
 * trimmed; otherwise the same instance is returned.
 */
using Dorroza.Printing.Documents;
using System.Linq;

namespace Dorroza.Ingestion.Printer.Generation.Resolution
{
  internal class DocumentPreprocessor : IDocumentPreprocessor
  {
    public Document Execute(Document document)
    {
      if (IsIndented(document))
      {
        document = document.Clone();
        RemoveIndent(document);
      }
      return document;
    }

    private static bool IsIndented(Document document)
    {
      foreach (Line line in document.Lines.Where(i => i.Blocks?.Count > 0))
      {
        TextBlock textBlock = line.Blocks[0];
        if (textBlock.Alignment == Alignment.Left && textBlock.Text.Length > 0 && textBlock.Text[0] != ' ' && textBlock.Text[0] != '\t')
        {
          return false;
        }
      }
      // Also reached when no line qualifies, such as an empty document, which is then cloned with
      // nothing to strip.
      return true;
    }

    private static Document RemoveIndent(Document document)
    {
      foreach (Line line in document.Lines.Where(i => i.Blocks?.Count > 0))
      {
        TextBlock textBlock = line.Blocks[0];
        // Lines starting with a tab keep it.
        if (textBlock.Alignment == Alignment.Left && textBlock.Text.Length > 0 && textBlock.Text[0] != '\t')
        {
          textBlock.Text = textBlock.Text[1..];
        }
      }
      return document;
    }
  }
}
