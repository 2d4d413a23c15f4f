/*
 * Builds a printable Document by walking a template element tree depth-first and appending Lines
 * of text, fill, image, QR code, feed and cut content to a single document. ApplyElement
 * dispatches on element type and wraps each styled element in a styler scope, so blocks created
 * inside it take that style through CreateTextBlock. Items and Modifiers elements loop over the
 * print items and their nested modifiers, setting _currentItem, _currentModifier and
 * _modifierLevel, which token replacement and text indentation read. Optional lines are rendered
 * first, then removed or emptied if their replaceable text produced nothing.
 */
using Dorroza.Printing.Templates;
using Dorroza.Printing.Templates.Elements;
using Dorroza.Settings;

namespace Dorroza.Printing.Documents.Generation;

using Text = Dorroza.Printing.Templates.Elements.Text;

internal class DocumentGenerator : IDocumentGenerator
{
    // Current Item and Modifier
    private PrintItem _currentItem;
    private PrintItem _currentModifier;

    private readonly Document _document;
    private readonly IReadOnlyList<PrintItem> _items;
    /// <summary>
    /// Set from the Optional flag of the most recent Line element; while it is true, ApplyText
    /// treats every text as optional.
    /// </summary>
    private bool _lineOptional;
    /// <summary>
    /// Nesting depth of the modifier being rendered, or null outside any Modifiers element;
    /// ApplyText uses it to decide whether and how far to indent.
    /// </summary>
    private int? _modifierLevel;
    /// <summary>
    /// Number of texts emitted for the current modifier so far; only the first one gets the
    /// indentation block.
    /// </summary>
    private int _modifierTextCount;
    private readonly PrintOrder _order;
    private readonly IParameterReplacerFactory _parameterReplacerFactory;
    private readonly int _printer;
    private readonly int _printCount;
    private readonly IQrCodeDataGenerator _qrCodeDataGenerator;
    private readonly ISettingsService _settingsService;
    private readonly int _station;
    private readonly Dictionary<string, Style> _styleLookup;
    private readonly IStyler _styler;
    private readonly Body _template;

    public DocumentGenerator(Body template, PrintOrder order, IReadOnlyList<PrintItem> items, int printer, int station, IStyler styler, IParameterReplacerFactory parameterReplacerFactory, ISettingsService settingsService, int printCount, IQrCodeDataGenerator qrCodeDataGenerator)
    {
        _document = new Document
        {
            Lines = [],
            Width = template.PaperWidth
        };
        _items = items;
        _order = order;
        _parameterReplacerFactory = parameterReplacerFactory;
        _printer = printer;
        _printCount = printCount;
        _qrCodeDataGenerator = qrCodeDataGenerator;
        _settingsService = settingsService;
        _station = station;
        // ToDictionary throws on two styles with the same name, so style names in a template must
        // be unique.
        _styleLookup = template.Styles.ToDictionary(i => i.Name);
        _styler = styler;
        _template = template;
    }

    /// <summary>
    /// Last line of the document, or null before any line exists; every block and every cut
    /// attaches here.
    /// </summary>
    private Line CurrentLine => _document.Lines.LastOrDefault();

    /// <summary>
    /// Appends to the document created in the constructor, so a second call adds all the lines
    /// again.
    /// </summary>
    public Document Generate()
    {
        ApplyElement(_template);
        return _document;
    }

    private void ApplyCut(Templates.Elements.Cut element)
    {
        // A cut goes on the current line unless there is no line yet or that line already has a
        // cut; in that case a new line carries it, so two cuts in a row produce two lines.
        Cut cut = element.Full ? Cut.Full : Cut.Partial;
        Line line = CurrentLine;
        if (line == null || line.Cut != Cut.None)
        {
            Line newLine = CreateLine();
            newLine.Cut = cut;
        }
        else
        {
            line.Cut = cut;
        }
    }

    private void ApplyElement(Element element)
    {
        // The scope is disposed in finally, so a style applied for this element is undone even if
        // a child throws; element types not handled by the switch are styled but produce nothing.
        IDisposable stylerScope = element is StyledElement styledElement ? _styler.Apply(styledElement, _styleLookup) : null;
        try
        {
            switch (element.Type)
            {
                case ElementType.Body:
                    ApplyBody((Body)element);
                    break;
                case ElementType.Cut:
                    ApplyCut((Templates.Elements.Cut)element);
                    break;
                case ElementType.Feed:
                    ApplyFeed((Feed)element);
                    break;
                case ElementType.Fill:
                    ApplyFill((Fill)element);
                    break;
                case ElementType.Group:
                    ApplyGroup((Group)element);
                    break;
                case ElementType.Image:
                    ApplyImage((Templates.Elements.Image)element);
                    break;
                case ElementType.Item:
                    ApplyItem((Item)element);
                    break;
                case ElementType.Items:
                    ApplyItems((Items)element);
                    break;
                case ElementType.Line:
                    ApplyLine((Templates.Elements.Line)element);
                    break;
                case ElementType.Modifier:
                    ApplyModifier((Modifier)element);
                    break;
                case ElementType.Modifiers:
                    ApplyModifiers((Modifiers)element);
                    break;
                case ElementType.QRCode:
                    ApplyQrCode((Templates.Elements.QRCode)element);
                    break;
                case ElementType.Text:
                    ApplyText((Text)element);
                    break;
            }
        }
        finally
        {
            stylerScope?.Dispose();
        }
    }

    private void ApplyBody(Body element)
    {
        element.Elements.ForEach(ApplyElement);
    }

    private void ApplyFeed(Feed element)
    {
        Line line = CreateLine();
        line.Feed = element.Count;
    }

    private void ApplyFill(Fill element)
    {
        // Adds a fill block to the last line, so a Fill needs a line created before it.
        TextBlock block = CreateTextBlock(element.Text);
        block.Fill = true;
    }

    private void ApplyGroup(Group element)
    {
        element.Elements.ForEach(ApplyElement);
    }

    private void ApplyImage(Templates.Elements.Image element)
    {
        Line line = CreateLine();
        line.Image = new Image
        {
            KeyCode1 = element.KeyCode1,
            KeyCode2 = element.KeyCode2
        };
    }

    private void ApplyItem(Item element)
    {
        element.Elements.ForEach(ApplyElement);
    }

    private void ApplyItems(Items element)
    {
        // Item templates are matched to print items by position, and the last template repeats:
        // with two templates and four items, the items use templates 0, 1, 1, 1.
        int itemElementIndex = 0;
        int itemElementCount = element.Elements.Count;

        foreach (PrintItem item in _items)
        {
            _currentItem = item;
            Item itemElement = element.Elements[itemElementIndex];
            ApplyElement(itemElement);

            if (itemElementIndex < itemElementCount - 1)
            {
                itemElementIndex++;
            }
        }

        // Cleared so elements after the loop fall back to the first item during token replacement.
        _currentItem = null;
    }

    private void ApplyLine(Templates.Elements.Line element)
    {
        // The line is created before its children so they append to it; the optional check runs
        // only after they have added their blocks.
        CreateLine();
        _lineOptional = element.Optional;
        element.Elements.ForEach(ApplyElement);

        if (element.Optional && IsEmptyLine(element))
        {
            RemoveOptionalLine();
        }
    }

    private void ApplyModifier(Modifier element)
    {
        // Reset for each modifier so ApplyText prepends indentation before this modifier's first
        // text.
        _modifierTextCount = 0;
        element.Elements.ForEach(ApplyElement);
    }

    private void ApplyModifiers(Modifiers element)
    {
        // Reads the modifiers of _currentItem, so a Modifiers element needs a current item set by
        // an enclosing Items element.
        ApplyModifiers(element.Elements, _currentItem.Modifiers, 0);
    }

    /// <summary>
    /// Renders the modifier tree depth-first using only the first Modifier template at every depth:
    /// each modifier is rendered, then its own modifiers one level deeper. The previous level is
    /// saved and restored, so after the outermost call _modifierLevel returns to null and later
    /// texts are no longer indented.
    /// </summary>
    private void ApplyModifiers(List<Modifier> elements, IEnumerable<PrintItem> modifiers, int nestLevel)
    {
        Modifier parent = elements[0];
        int? prevModifierLevel = _modifierLevel;
        _modifierLevel = nestLevel;

        foreach (PrintItem modifier in modifiers)
        {
            _currentModifier = modifier;
            ApplyElement(parent);
            ApplyModifiers(elements, modifier.Modifiers, nestLevel + 1);
        }

        _currentModifier = null;
        _modifierLevel = prevModifierLevel;
    }

    private void ApplyQrCode(Templates.Elements.QRCode element)
    {
        // Use data generator for predefined functions; fall back to token replacement for custom data
        Line line = CreateLine();
        string data = element.Data;
        // A predefined function builds the data from the order and current item, and element.Data
        // is not used.
        if (element.Function != QRCodeFunction.None)
        {
            data = _qrCodeDataGenerator.GetData(element.Function, _order, _currentItem);
        }
        else
        {
            data = GetReplacedQrCodeData(element);
        }

        line.QRCode = new QRCode
        {
            Align = GetAlignment(element.Align),
            Data = data,
            ErrorCorrectionLevel = element.ErrorCorrectionLevel,
            Size = element.Size
        };
    }

    private void ApplyText(Text element)
    {
        // A line marked optional makes all of its texts optional; an optional text whose tokens
        // produced no value comes back empty and adds no block.
        bool isOptional = element.Optional || _lineOptional;
        string text = GetReplacedText(element, isOptional);
        if (!isOptional || text != string.Empty)
        {
            if (_modifierLevel.HasValue)
            {
                _modifierTextCount++;
                // Indentation is two spaces per level plus two: a top-level modifier (level 0)
                // gets 2 spaces, and one nested under it gets 4.
                if (_modifierTextCount == 1)
                {
                    // First text element for modifiers. prepend padding.
                    string padding = new(' ', (_modifierLevel.Value + 1) * 2);
                    CreateTextBlock(padding);
                }
            }

            // Create block
            TextBlock block = CreateTextBlock(text);
            block.Alignment = GetAlignment(element.Align);
            block.Reverse = element.Reverse ?? false;

            // A modifier whose item formats ask for highlighting is printed reversed regardless of
            // the element's Reverse setting.
            if (_modifierLevel.HasValue && ShouldHighlightModifier(_currentModifier))
            {
                block.Reverse = true;
            }
        }
    }

    private Line CreateLine()
    {
        Line line = new();
        _document.Lines.Add(line);
        return line;
    }

    private TextBlock CreateTextBlock(string text)
    {
        // The block is styled from the active styler scopes and then appended to the last line, so
        // a line must already exist.
        TextBlock block = new()
        {
            Text = text
        };

        _styler.Style(block);

        (CurrentLine.Blocks ??= [])
            .Add(block);

        return block;
    }

    private static Alignment GetAlignment(Templates.Alignment alignment)
    {
        // Any template alignment other than Center or Right maps to Left.
        return alignment switch
        {
            Templates.Alignment.Center => Alignment.Center,
            Templates.Alignment.Right => Alignment.Right,
            _ => Alignment.Left,
        };
    }

    private string GetReplacedQrCodeData(Templates.Elements.QRCode element)
    {
        // QR data is never treated as optional, so a token with no value leaves its place empty
        // instead of blanking the whole payload.
        var replaceables = element.Tokens
            .Where(i => i.IsReplaceable)
            .Select(i => i.Value);

        if (replaceables.Any())
        {
            // Outside an Items loop, the first print item is used as the current item; with no
            // items it is null, and item tokens resolve to nothing.
            var item = _currentItem ?? _items.FirstOrDefault();
            var parameterReplacer = _parameterReplacerFactory.CreateReplacer(_order, item, _currentModifier, false, _printer, _station, _printCount);
            return parameterReplacer.Replace(element.Data, replaceables);
        }

        return element.Data;
    }

    private string GetReplacedText(Text element, bool optional)
    {
        var replaceables = element.Tokens
            .Where(i => i.IsReplaceable)
            .Select(i => i.Value);

        if (replaceables.Any())
        {
            var item = _currentItem ?? _items.FirstOrDefault();
            var parameterReplacer = _parameterReplacerFactory.CreateReplacer(_order, item, _currentModifier, optional, _printer, _station, _printCount);
            return parameterReplacer.Replace(element.Value, replaceables);
        }

        return element.Value;
    }

    private bool IsEmptyLine(Templates.Elements.Line element)
    {
        // A line counts as empty when it has at least one Text with replaceable tokens and no more
        // blocks than its static texts. Example: one static label plus two token texts that both
        // resolved empty leave one block, and 1 <= 3 - 2, so the line is empty. Only direct Text
        // children are counted.
        int textCount = 0;
        int replaceableTextCount = 0;
        foreach (var text in element.Elements.OfType<Text>())
        {
            textCount++;
            if (text.Tokens.Any(i => i.IsReplaceable))
            {
                replaceableTextCount++;
            }
        }

        var line = CurrentLine;
        return replaceableTextCount > 0
            && (line.Blocks == null || line.Blocks.Count <= (textCount - replaceableTextCount));
    }

    private void RemoveOptionalLine()
    {
        var line = CurrentLine;
        // The line is dropped only when its Feed is exactly 1 and it has no cut; otherwise it
        // stays so its feed or cut still prints, and only its blocks are cleared.
        if (line.Feed == 1 && line.Cut == Cut.None)
        {
            _document.Lines.RemoveAt(_document.Lines.Count - 1);
        }
        else
        {
            line.Blocks = null;
        }
    }


    private bool ShouldHighlightModifier(PrintItem item)
    {
        // Returns true when any of the item's formats has HighlightModifier set; formats the
        // settings service does not return are skipped, and a null item is never highlighted.
        if (item != null)
        {
            foreach (int itemFormat in item.ItemFormats)
            {
                var format = _settingsService.GetItemFormat(itemFormat);
                if (format?.HighlightModifier ?? false)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
