/*
 * Hides matched item lines whose item name is listed as an exception, and can turn the lines after
 * such an item into an order-level value. Process is called once per matched line. It acts only on
 * a single match covering a single line, finds the ItemName slot in that template line, and
 * switches between label mode and value mode through _pendingException. In value mode it joins
 * ValueLines lines into _value and appends a synthetic Order match. Finish must run after the last
 * line, because a still-pending exception means its value never arrived.
 */
using Exception = Dorroza.Printing.Templates.Elements.Exception;
using Dorroza.Ingestion.Printer.Generation.Resolution;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation.Exceptions;

using Text = Dorroza.Printing.Templates.Elements.Text;

public class ExceptionProcessor(ITextParser textParser) : IExceptionProcessor
{
    /// <summary>
    /// Holds the template element index and the ordinal among that element's replaceable tokens. It
    /// is cached until a different template line object is matched.
    /// </summary>
    private (int, int)? _itemNameIndex;
    private Dorroza.Printing.Templates.Elements.Line? _lastTemplateLine;
    private Exception? _pendingException;
    private readonly ITextParser _textParser = textParser;
    private string? _value;
    private int _valueLinesRead;

    public void Finish()
    {
        if (_pendingException != null)
            throw new ResolverException("Value for exception " + _pendingException!.Label + " not found.");
    }

    public void Process(List<TemplateMatch> itemMatches, Dictionary<string, Exception> exceptions)
    {
        if (exceptions.Count == 0 || itemMatches.Count > 1)
            return;

        TemplateMatch templateMatch = itemMatches[0];

        if (templateMatch.Lines.Count > 1)
            return;

        if (templateMatch.Element != _lastTemplateLine)
        {
            _lastTemplateLine = templateMatch.Element;
            _itemNameIndex = null;
        }

        _itemNameIndex ??= GetItemNameIndex();

        if (_itemNameIndex == null)
            return;

        if (_pendingException == null)
            ProcessLabel(itemMatches, exceptions);
        else
            ProcessValue(itemMatches);
    }

    private (int, int)? GetItemNameIndex()
    {
        // Every element is cast to Text. With tokens {ItemQuantity}, " x ", {ItemName} in element
        // 0, the result is (0, 1), because literal tokens are not counted.
        for (int i = 0; i < _lastTemplateLine!.Elements.Count; i++)
        {
            Text lastTemplateText = (Text)_lastTemplateLine.Elements[i];
            int replaceableIndex = -1;
            foreach (TextToken token in lastTemplateText.Tokens)
            {
                if (token.IsReplaceable)
                {
                    replaceableIndex++;
                    if (token.Value == "ItemName")
                        return (i, replaceableIndex);
                }
            }
        }

        return null;
    }

    private string? GetItemName(TemplateMatch templateMatch)
    {
        Dorroza.Printing.Documents.Line documentLine = templateMatch.Lines[0];
        Text templateText = (Text)templateMatch.Element.Elements[_itemNameIndex!.Value.Item1];
        // Parses the document block at the same position as the template element, then uses the
        // replaceable ordinal to pick the item name from the parsed values.
        TextBlock documentText = documentLine.Blocks![_itemNameIndex!.Value.Item1];

        ParsedText? textParseResult = _textParser.Parse(templateText, documentText);

        return textParseResult?.ParsedValues[_itemNameIndex!.Value.Item2];
    }

    private void ProcessLabel(List<TemplateMatch> itemMatches, Dictionary<string, Exception> exceptions)
    {
        string? itemName = GetItemName(itemMatches[0]);

        if (itemName == null)
            return;

        // Trailing spaces are removed before the lookup, so exception keys must match without
        // them.
        itemName = itemName.TrimEnd();

        if (exceptions.TryGetValue(itemName, out Exception? exception))
        {
            itemMatches.ForEach(i => i.IgnoreItem = true);

            if (exception.HasValue)
                _pendingException = exception;
        }
    }

    private void ProcessValue(List<TemplateMatch> itemMatches)
    {
        // This is a pre-increment: with ValueLines 2, the first value line gives 1 and the second
        // gives 2, which is the last.
        bool last = ++_valueLinesRead == _pendingException!.ValueLines;

        if (_pendingException.IgnoreValue)
        {
            itemMatches.ForEach(i => i.IgnoreItem = true);
        }
        else
        {
            // Lines are joined with no separator, so "Extra" then "Sauce" yields "ExtraSauce".
            _value += GetItemName(itemMatches[0]) ?? throw new ResolverException("Value for exception " + _pendingException!.Label + " not found.");
            itemMatches.ForEach(i => i.IgnoreItem = true);

            if (last)
            {
                // The synthetic match pairs a one-block line holding the gathered value with a
                // template line whose only token is the exception's Replaceable, under the Order
                // match type.
                TemplateMatch orderMatch = new(
                    [
                        new Dorroza.Printing.Documents.Line
                        {
                            Blocks =
                            [
                                new TextBlock { Text = _value! }
                            ]
                        }
                    ],
                    new()
                    {
                        Elements =
                        [
                            new Text
                            {
                                Value = "{" + _pendingException.Replaceable + "}",
                                Tokens = [new(_pendingException.Replaceable, true)]
                            }
                        ]
                    },
                    TemplateMatchType.Order);

                itemMatches.Add(orderMatch);
            }
        }

        if (last)
        {
            _pendingException = null;
            _valueLinesRead = 0;
            _value = null;
        }
    }
}
