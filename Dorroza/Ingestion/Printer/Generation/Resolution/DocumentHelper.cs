using Dorroza.Printing.Documents;
using System.Linq;

namespace Dorroza.Ingestion.Printer.Generation.Resolution
{
  internal class DocumentHelper : IDocumentHelper
  {
    public bool IsFill(Line line, string fill)
    {
      // A fill line must be exactly one block; an empty or multi-block line is never a fill.
      if (line.Blocks == null || line.Blocks.Count != 1)
      {
        return false;
      }
      string value = line.Blocks[0].Text;
      // A one-character fill matches any run of that character, including an empty block.
      if (fill.Length == 1)
      {
        char c = fill[0];
        foreach (char b in value)
        {
          if (b != c)
          {
            return false;
          }
        }
        return true;
      }
      // The number of a character making up a fill could be off by one which we ignore here
      return fill.StartsWith(value) && fill.EndsWith(value);
    }

    public bool IsWhitespace(Line document)
    {
      if (document.Blocks == null)
      {
        return true;
      }
      // A line with no blocks, or only blank blocks, counts as whitespace.
      return document.Blocks.All(i => i.Text.Trim() == string.Empty);
    }
  }
}
