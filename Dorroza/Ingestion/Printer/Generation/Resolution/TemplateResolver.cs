/*
 * Walks a template body against a printer document with one cursor over document lines and another
 * over body elements, collecting a TemplateMatch for each matched line. Resolve preprocesses the
 * document, hands each body element to the feed, group, items or line handler, and finally fails
 * if non-blank lines remain. Item processors receive the resolver itself as their element
 * processor, so their ProcessLine and ProcessFeed calls advance the same document cursor. Groups
 * save and restore that cursor to back out of a failed optional match, and an items section stops
 * at an end index computed before its first item.
 */
using System.Text;
using Dorroza.Ingestion.Printer.Generation.Exceptions;
using Dorroza.Ingestion.Printer.Generation.Modifiers;
using Dorroza.Printing.Templates;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation.Resolution;

using Text = Dorroza.Printing.Templates.Elements.Text;

/// <summary>
///     Exception that occurs when a template cannot be resolved against a document
/// </summary>
public class ResolverException : System.Exception
{
    public ResolverException(string message) : base(message)
    { }
}

/// <summary>
///     Performs resolution of a printer body against a printer document to locate data items.
/// </summary>
internal class TemplateResolver : ITemplateResolver, IElementProcessor
{
    /// <summary>
    /// Replaced by the preprocessed document when Resolve starts; every cursor indexes into this.
    /// </summary>
    private Printing.Documents.Document _document;
    private readonly IDocumentHelper _documentHelper;
    /// <summary>
    /// Next document line to match; it only moves forward except when ProcessGroup backs out.
    /// </summary>
    private int _documentIndex;
    /// <summary>
    /// Inclusive index of the last line an items section may use; until CalculateItemsEndIndex runs
    /// it is the last line of the document given to the constructor.
    /// </summary>
    private int _documentItemsEndIndex;
    private readonly IExceptionProcessor _exceptionProcessor;
    private readonly IItemProcessorFactory _itemProcessorFactory;
    private readonly IItemsEndIndexCalculatorFactory _itemsEndIndexCalculatorFactory;
    private readonly ILineComparer _lineComparer;
    private readonly ILineBalancer _lineBalancer;
    private readonly IDocumentPreprocessor _preprocessor;
    private readonly Body _template;
    /// <summary>
    /// Body element being resolved; Resolve advances it after each element, and ProcessFeed and
    /// error messages read it.
    /// </summary>
    private int _templateIndex;

    /// <summary>
    ///     Initializes a new instance of the <see cref="TemplateResolver" /> class.
    /// </summary>
    /// <param name="document">The printer document to resolve.</param>
    /// <param name="template">The template body to use for resolution.</param>
    /// <param name="lineComparer">A line comparer.</param>
    /// <param name="lineBalancer">A line balancer.</param>
    /// <param name="exceptionProcessor">An exception processor.</param>
    /// <param name="preprocessor">A document preprocessor.</param>
    /// <param name="itemProcessorFactory">An item processor factory.</param>
    /// <param name="itemsEndIndexCalculatorFactory">An items end index calculator factory.</param>
    public TemplateResolver(Printing.Documents.Document document, Body template, ILineComparer lineComparer, ILineBalancer lineBalancer,
        IExceptionProcessor exceptionProcessor, IDocumentPreprocessor preprocessor, IItemProcessorFactory itemProcessorFactory, IItemsEndIndexCalculatorFactory itemsEndIndexCalculatorFactory,
        IDocumentHelper documentHelper)
    {
        _document = document;
        _documentHelper = documentHelper;
        _documentItemsEndIndex = document.Lines.Count - 1;
        _exceptionProcessor = exceptionProcessor;
        _itemProcessorFactory = itemProcessorFactory;
        _itemsEndIndexCalculatorFactory = itemsEndIndexCalculatorFactory;
        _lineComparer = lineComparer;
        _lineBalancer = lineBalancer;
        _preprocessor = preprocessor;
        _template = template;
    }

    /// <inheritdoc />
    public bool DocumentHasMoreItemLines =>  _documentIndex <= _documentItemsEndIndex;

    /// <inheritdoc />
    public string? ModifiersDelimiter => _template.Elements.OfType<Items>()
        .SelectMany(i => i.Elements)
        .OfType<Item>()
        .SelectMany(i => i.Elements).OfType<Printing.Templates.Elements.Modifiers>()
        .FirstOrDefault()?.Delimiter;

    /// <inheritdoc />
    public bool ProcessFeed(bool exceptionOnFailure = true)
    {
        // At the end of the document a feed reports false without throwing.
        var documentComplete = _documentIndex == _document.Lines.Count;
        if (documentComplete)
        {
            return false;
        }
        // A missing blank line is tolerated only when the body's current element is its first.
        var firstItem = _templateIndex == 0;
        var whitespaceMatched = false;
        var optionalLine = false;
        var required = false;
        // A following Feed or optional Line limits this feed to one blank line, leaving further
        // blank lines to the next element.
        if (_templateIndex < _template.Elements.Count - 1)
        {
            var nextElement = _template.Elements[_templateIndex + 1];
            required = nextElement.Type == ElementType.Feed;
            optionalLine = nextElement.Type == ElementType.Line && ((Line)nextElement).Optional;
        }
        do
        {
            var line = _document.Lines[_documentIndex];
            // Blank lines are consumed; the first non-blank line after one ends the loop
            // unconsumed, while a non-blank line met first is an error unless tolerated.
            var whitespaceLine = _documentHelper.IsWhitespace(line);
            if (whitespaceLine)
            {
                _documentIndex++;
                whitespaceMatched = true;
            }
            else if (whitespaceMatched)
            {
                whitespaceMatched = false;
            }
            else if (!firstItem)
            {
                if (exceptionOnFailure)
                {
                    throw new ResolverException($"Document missing whitespace at index template={_templateIndex}, document={_documentIndex}");
                }
                return false;
            }
        } while (whitespaceMatched && !required && !optionalLine && _documentIndex < _document.Lines.Count);
        return true;
    }

    /// <inheritdoc />
    public TemplateMatch? ProcessLine(Line template, TemplateMatchType type, int? itemIndex = null, IModifierLeveler? modifierLeveler = null, bool exceptionOnFailure = true)
    {
        var lines = new List<Printing.Documents.Line>();
        var partialMatched = false;
        while (_documentIndex < _document.Lines.Count)
        {
            var line = _document.Lines[_documentIndex];
            // An ignored template line consumes exactly one document line and yields no match.
            if (template.Ignore)
            {
                _documentIndex++;
                return null;
            }
            // Merging and balancing work on a clone so the document stays unchanged; the clone is
            // what the match keeps.
            var documentLine = line.Clone();
            _lineBalancer.Merge(documentLine);
            // A leveler that rejects the line ends the search without consuming it.
            var evaluate = modifierLeveler == null || modifierLeveler.Evaluate(documentLine);
            if (!evaluate)
            {
                return null;
            }
            var blocksNull = documentLine.Blocks == null;
            // A line with no blocks ends a run of wrapped lines already matched, and otherwise
            // yields null even for a required line.
            var noBlocks = blocksNull || (documentLine.Blocks!.Count == 0 && template.Elements.Count > 0);
            if (noBlocks)
            {
                if (partialMatched)
                {
                    break;
                }
                return null;
            }
            // Block and element counts must agree before comparing; a failed balance throws only
            // when exceptionOnFailure is set.
            var differentElements = documentLine.Blocks!.Count != template.Elements.Count;
            if (differentElements)
            {
                var balance = _lineBalancer.Balance(documentLine, template);
                if (!balance && exceptionOnFailure)
                {
                    throw new ResolverException($"Unable to resolve imbalance in text elements: Template ({_templateIndex}) = " +
                                                $"\"{ToString(template)}\", Document ({_documentIndex}) = \"{ToString(line)}\"");
                }
                if (!balance)
                {
                    return null;
                }
            }
            var compareResult = _lineComparer.Compare(template, documentLine, _template.WrapSuffix, partialMatched);
            var none = compareResult == LineCompareResult.None;
            if (none)
            {
                break;
            }
            lines.Add(documentLine);
            _documentIndex++;
            // A Partial result means the template line continues onto the next document line, so
            // collection goes on; Full stops after this line.
            var partialMatch = compareResult == LineCompareResult.Partial;
            if (!partialMatch)
            {
                break;
            }
            partialMatched = true;
        }
        // Optional template lines yield null when unmatched; required ones throw or yield null
        // depending on exceptionOnFailure.
        var noLinesFound = lines.Count == 0;
        if (noLinesFound)
        {
            if (template.Optional)
            {
                return null;
            }
            if (exceptionOnFailure)
            {
                throw new ResolverException($"Required line at index {_templateIndex} not found in document: \"{ToString(template)}\"");
            }
            return null;
        }
        var matchedLine = new TemplateMatch(lines, template, type, itemIndex, modifierLeveler?.Level);
        return matchedLine;
    }

    /// <inheritdoc />
    public List<TemplateMatch> Resolve()
    {
        // Preprocessing replaces the document before any cursor is used.
        _document = _preprocessor.Execute(_document);
        var resolved = new List<TemplateMatch>();
        while (_templateIndex < _template.Elements.Count)
        {
            var element = _template.Elements[_templateIndex];
            switch (element.Type)
            {
                case ElementType.Feed:
                    // A missing feed throws here, since exceptionOnFailure defaults to true.
                    ProcessFeed();
                    break;
                case ElementType.Group:
                    var groupMatches = ProcessGroup((Group)element);
                    resolved.AddRange(groupMatches);
                    break;
                case ElementType.Items:
                    var matches = ProcessItems((Items)element);
                    resolved.AddRange(matches);
                    break;
                case ElementType.Line:
                    var lineResults = ProcessLine((Line)element, TemplateMatchType.Order);
                    if (lineResults != null)
                    {
                        resolved.Add(lineResults);
                    }
                    break;
            }
            _templateIndex++;
        }
        // Content left after the whole body fails the resolution.
        CheckDocumentRemaining();
        return resolved;
    }

    private void CalculateItemsEndIndex(Item item)
    {
        // The calculator sees both cursors and the first item so it can bound how far items
        // extend.
        var calculator = _itemsEndIndexCalculatorFactory.CreateCalculator(_document, _documentIndex, _template, _templateIndex, item);
        _documentItemsEndIndex = calculator.Calculate();
    }

    private void CheckDocumentRemaining()
    {
        // Trailing blank lines are skipped; e.g. 10 lines with the cursor at 7, index 7 blank and
        // 8 not, reports "2 last document line(s)".
        while (_documentIndex < _document.Lines.Count && _documentHelper.IsWhitespace(_document.Lines[_documentIndex]))
        {
            _documentIndex++;
        }
        if (_documentIndex < _document.Lines.Count)
        {
            var count = _document.Lines.Count - _documentIndex;
            throw new ResolverException($"{count} last document line(s) not found in template.");
        }
    }

    private List<TemplateMatch> ProcessGroup(Group group)
    {
        var documentIndex = _documentIndex;
        var matched = true;
        var templateMatches = new List<TemplateMatch>();
        // In an optional group only the first element may fail quietly; after it is processed
        // required becomes true and later failures throw. Feeds always throw on failure.
        var required = !group.Optional;
        for (var i = 0; i < group.Elements.Count; i++)
        {
            var element = group.Elements[i];
            var isFeed = element.Type == ElementType.Feed;
            if (isFeed)
            {
                ProcessFeed();
            }
            else
            {
                // Every element that is not a Feed is cast to Line.
                var lineElement = (Line)element;
                var match = ProcessLine(lineElement, TemplateMatchType.Order, exceptionOnFailure: required);
                var emptyMatch = match == null;
                if (emptyMatch)
                {
                    matched = false;
                    break;
                }
                templateMatches.Add(match!);
            }
            if (!required)
            {
                required = true;
            }
        }
        var noMatch = !matched;
        if (noMatch)
        {
            // Restoring the cursor lets the next body element start where the group began,
            // discarding partial matches.
            _documentIndex = documentIndex;
            return [];
        }
        return templateMatches;
    }

    private List<TemplateMatch> ProcessItem(Item item)
    {
        // Passing this lets the processor resolve lines against the shared cursors.
        var itemResolver = _itemProcessorFactory.CreateProcessor(item, this);
        return itemResolver.Process();
    }

    private List<TemplateMatch> ProcessItems(Items element)
    {
        var itemMatches = new List<TemplateMatch>();
        // Only the first Item definition is used, repeated for every item in the document.
        var firstItem = element.Elements[0];
        // The end index is fixed once, before the first item.
        CalculateItemsEndIndex(firstItem);
        while (DocumentHasMoreItemLines)
        {
            var matches = ProcessItem(firstItem);
            // An empty batch means the following lines are not an item, ending the section.
            if (matches.Count <= 0)
            {
                break;
            }
            // Each batch passes through the exception processor with the section's exceptions
            // before being kept; Finish runs once after all batches.
            _exceptionProcessor.Process(matches, element.Exceptions);
            if (matches.Count > 0)
            {
                itemMatches.AddRange(matches);
            }
        }
        // An items section must match at least one item.
        if (itemMatches.Count == 0)
        {
            throw new ResolverException("No items found in document.");
        }
        _exceptionProcessor.Finish();
        return itemMatches;
    }

    /// <summary>
    ///     Converts a document line to a string.
    /// </summary>
    /// <param name="document">The document line to convert.</param>
    /// <returns>The document line, as a string.</returns>
    private static string ToString(Printing.Documents.Line document)
    {
        var builder = new StringBuilder();
        // A line with null blocks renders as an empty string.
        if (document.Blocks != null)
        {
            foreach (var block in document.Blocks)
            {
                builder.Append(block.Text);
            }
        }
        return builder.ToString();
    }

    /// <summary>
    ///     Converts a template line to a string.
    /// </summary>
    /// <param name="template">The template line to convert.</param>
    /// <returns>The template line, as a string.</returns>
    private static string ToString(Line template)
    {
        var builder = new StringBuilder();
        foreach (var element in template.Elements)
        {
            var isText = element.Type == ElementType.Text;
            if (isText)
            {
                builder.Append(((Text)element).Value);
            }
            else
            {
                // Any element that is not Text is treated as a Fill.
                builder.Append(((Fill)element).Text);
            }
        }
        return builder.ToString();
    }
}
