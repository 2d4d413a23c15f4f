/*
 * Matches one template item against document lines through the element processor, appending each
 * template match to _matches in order. Elements before the Modifiers element are processed first.
 * ProcessModifiersAndAfter then alternates between trying the elements after it and consuming one
 * modifier group, stopping when those elements match or the document has no more item lines. After
 * a non-optional element has matched, later failures are passed as required, so the element
 * processor is asked to throw.
 */
using Dorroza.Ingestion.Printer.Generation.Modifiers;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;
using System.Collections.Generic;

namespace Dorroza.Ingestion.Printer.Generation.Resolution
{
  internal class ItemProcessor : IItemProcessor
  {
    private readonly IElementProcessor _elementProcessor;
    private readonly Item _item;
    private readonly List<TemplateMatch> _matches;
    /// <summary>
    /// Stays -1 until a Modifiers element is found, and ProcessAfterModifiers starts from the
    /// element after this index.
    /// </summary>
    private int _modifiersIndex;
    private readonly IModifierLevelerFactory _modifierLevelerFactory;

    public ItemProcessor(Item item, IElementProcessor elementProcessor, IModifierLevelerFactory modifierLevelerFactory)
    {
      _elementProcessor = elementProcessor;
      _item = item;
      _matches = new List<TemplateMatch>();
      _modifiersIndex = -1;
      _modifierLevelerFactory = modifierLevelerFactory;
    }

    /*==================================================================================================================== 
      IItemProcessor
    ====================================================================================================================*/

    public List<TemplateMatch> Process()
    {
      if (ProcessBeforeModifiers())
      {
        ProcessModifiersAndAfter();
      }
      // Returned even when matching failed partway, so it can hold the matches found before the
      // failure.
      return _matches;
    }


    /// <summary>
    /// Optional marks an optional line that did not match: it counts as success but neither sets
    /// require nor counts as processed.
    /// </summary>
    private enum ItemLineResult
    {
      Found,
      NotFound,
      Optional
    }

    /// <summary>
    /// Returns true only if at least one non-optional element matched. With require false, the
    /// first miss returns false quietly; after the first success, require turns true so later
    /// misses are asked to throw. With no elements after the modifiers, it always returns false.
    /// </summary>
    private bool ProcessAfterModifiers(bool require)
    {
      int processed = 0;
      for (int i = _modifiersIndex + 1; i < _item.Elements.Count; i++)
      {
        Element element = _item.Elements[i];

        bool success;
        bool optional = false;

        if (element.Type == ElementType.Line)
        {
          ItemLineResult result = ProcessItemLine((Dorroza.Printing.Templates.Elements.Line)element, i, require);
          success = result != ItemLineResult.NotFound;
          optional = result == ItemLineResult.Optional;
        }
        else
        {
          success = _elementProcessor.ProcessFeed(require);
        }

        if (success)
        {
          if (!optional)
          {
            if (!require)
            {
              require = true;
            }
            processed++;
          }
        }
        else
        {
          return false;
        }
      }
      return processed > 0;
    }

    private bool ProcessBeforeModifiers()
    {
      int i = 0;
      bool require = false;
      for (; i < _item.Elements.Count; i++)
      {
        Element element = _item.Elements[i];

        // Process lines
        if (element.Type == ElementType.Line)
        {
          ItemLineResult result = ProcessItemLine((Dorroza.Printing.Templates.Elements.Line)element, i, require);
          if (result == ItemLineResult.NotFound)
          {
            return false;
          }
          else if (!require && result == ItemLineResult.Found)
          {
            require = true;
          }

          // Process modifiers
        }
        else if (element.Type == ElementType.Modifiers)
        {
          _modifiersIndex = i;
          return true;
        }
        else if (!_elementProcessor.ProcessFeed(require))
        {
          return false;
        }
      }
      // The item had no Modifiers element, so the modifier loop is skipped.
      return false;
    }

    private ItemLineResult ProcessItemLine(Dorroza.Printing.Templates.Elements.Line line, int index, bool require)
    {
      bool hardRequire = require && !line.Optional;
      TemplateMatch templateMatch = _elementProcessor.ProcessLine(line, TemplateMatchType.Item, index, exceptionOnFailure: hardRequire);
      if (templateMatch == null)
      {
        if (line.Optional)
        {
          return ItemLineResult.Optional;
        }
        return ItemLineResult.NotFound;
      }
      _matches.Add(templateMatch);
      return ItemLineResult.Found;
    }

    private void ProcessModifiersAndAfter()
    {
      IModifierLeveler leveler = _modifierLevelerFactory.CreateLeveler();
      // Only the first Modifier in the Modifiers element is used, and its elements are cast to
      // lines below.
      Modifier modifier = ((Dorroza.Printing.Templates.Elements.Modifiers)_item.Elements[_modifiersIndex]).Elements[0];

      while (_elementProcessor.DocumentHasMoreItemLines)
      {
        if (ProcessAfterModifiers(false))
        {
          return;
        }

        if (!ProcessModifier(modifier, leveler))
        {
          // No modifier line matched, so the following elements must match now and their failures
          // are asked to throw.
          ProcessAfterModifiers(true);
          return;
        }
      }
    }

    private bool ProcessModifier(Modifier modifier, IModifierLeveler leveler)
    {
      int processed = 0;
      for (int i = 0; i < modifier.Elements.Count; i++)
      {
        Element element = modifier.Elements[i];
        // The first line of a group may miss, which ends the modifiers quietly; a miss on any
        // later line is asked to throw. The same leveler is shared by every group of this item.
        TemplateMatch templateMatch = _elementProcessor.ProcessLine((Dorroza.Printing.Templates.Elements.Line)element, TemplateMatchType.Modifier, modifierLeveler: leveler, exceptionOnFailure: i > 0);
        if (templateMatch == null)
        {
          break;
        }
        _matches.Add(templateMatch);
        processed++;

      }
      return processed > 0;
    }
  }
}
