/*
 * Finds the index of the last document line of an Items section starting at _documentIndex, judged
 * by the body element that follows the Items element. When no element follows, or the next one is
 * a line other than a single fill, the section runs to the document's last line. A following feed
 * ends it before a blank line, and a following fill line ends it before the first matching fill. A
 * missing blank or fill line raises ResolverException.
 */
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation.Resolution
{
  internal class ItemsEndIndexCalculator : IItemsEndIndexCalculator
  {
    private readonly Document _document;
    private readonly IDocumentHelper _documentHelper;
    private readonly int _documentIndex;
    private readonly Item _item;
    private readonly Body _template;
    private readonly int _templateIndex;

    public ItemsEndIndexCalculator(Document document, int documentIndex, Body template, int templateIndex, Item item, IDocumentHelper documentHelper)
    {
      _document = document;
      _documentHelper = documentHelper;
      _documentIndex = documentIndex;
      _item = item;
      _template = template;
      _templateIndex = templateIndex;
    }

    public int Calculate()
    {
      // There are no template elements after Items
      if (_templateIndex == _template.Elements.Count - 1)
      {
        return _document.Lines.Count - 1;
      }

      Element nextElement = _template.Elements[_templateIndex + 1];

      // We are at a feed element
      if (nextElement.Type == ElementType.Feed)
      {
        return ProcessFeed();
      }

      if (nextElement.Type == ElementType.Line)
      {
        int? fill = ProcessFill((Dorroza.Printing.Templates.Elements.Line)nextElement);
        if (fill.HasValue)
        {
          return fill.Value;
        }
      }

      return _document.Lines.Count - 1;
    }


    private int ProcessFeed()
    {
      int index = _documentIndex;
      // When the item itself ends with a feed, one blank line belongs to the item and only a
      // second consecutive blank ends the section. For lines [A, blank, B, blank, blank] starting
      // at 0, the result is 3; without a trailing feed it is 0.
      bool lastFeed = _item.Elements[^1].Type == ElementType.Feed;
      bool useLast = false;
      for (; index < _document.Lines.Count; index++)
      {
        if (_documentHelper.IsWhitespace(_document.Lines[index]))
        {
          if (lastFeed && !useLast)
          {
            useLast = true;
          }
          else
          {
            break;
          }
        }
        else
        {
          useLast = false;
        }
      }

      if (index == _document.Lines.Count)
      {
        throw new ResolverException("Blank line after Items element missing in document.");
      }
      return index - 1;
    }

    private int? ProcessFill(Dorroza.Printing.Templates.Elements.Line lineElement)
    {
      int index = _documentIndex;

      if (lineElement.Elements.Count == 1 && lineElement.Elements[0].Type == ElementType.Fill)
      {
        Fill fillElement = (Fill)lineElement.Elements[0];

        while (index < _document.Lines.Count && !_documentHelper.IsFill(_document.Lines[index], fillElement.Text))
        {
          index++;
        }

        if (index == _document.Lines.Count)
        {
          throw new ResolverException("Fill line after Items element missing in document.");
        }

        // If the very first line searched is the fill, this returns _documentIndex - 1.
        return index - 1;
      }

      return null;

    }
  }
}
