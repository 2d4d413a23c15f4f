/*
 * Splits one document text block into one string per template Text element, or returns null when
 * the text cannot fit the template. Parse moves a cursor through the text, finds literal tokens
 * with IndexOf, and gives each replaceable the text up to the next literal found. Assemble then
 * validates those pieces and joins each element's values.
 */
using Dorroza.Ingestion.Printer.Generation.Replaceables;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation.Resolution;

using Text = Dorroza.Printing.Templates.Elements.Text;

internal class TokenExtractor(TextBlock documentText, IReadOnlyList<Text> templateElements,
    IReplaceableValidator replaceableValidator) : ITokenExtractor
{
    private readonly IReadOnlyList<Text> _elements = templateElements;
    private readonly IReplaceableValidator _replaceableValidator = replaceableValidator;
    private readonly string _text = documentText.Text;

    public List<string>? Extract()
    {
        List<ParsedElement>? parsedElements = Parse();
        if (parsedElements == null)
            return null;

        return Assemble(parsedElements);
    }

    private List<string>? Assemble(List<ParsedElement> parsedElements)
    {
        List<string> results = [];
        // Holds the text of an invalid optional element until it can be prepended to the next
        // mandatory replaceable. Another optional element arriving while it waits rejects the
        // line.
        string? carry = null;

        for (int i = 0; i < _elements.Count; i++)
        {
            Text element = _elements[i];
            ParsedElement parsedElement = parsedElements[i];

            string resultText = string.Empty;

            if (element.Optional)
            {
                if (carry != null)
                    return null;

                bool valid = true;
                bool emptyEncountered = false;
                // Loops over parsed values rather than tokens, because a skipped optional element
                // has a single empty value. After an empty value, any later non-empty value marks
                // the element invalid.
                for (int j = 0; j < parsedElement.TokenValues.Count; j++)
                {
                    TextToken token = element.Tokens[j];
                    string value = parsedElement.TokenValues[j];
                    if (value == string.Empty)
                    {
                        emptyEncountered = true;
                        continue;
                    }

                    if (emptyEncountered && value != string.Empty) // must be invalid
                        valid = false;
                    else if (token.IsReplaceable && !_replaceableValidator.IsValid(element.Tokens[j].Value, value, false))
                        valid = false;

                    resultText += value;
                }

                // For example, optional {ItemQuantity} " x " then mandatory {ItemName} against
                // "Soup x Salad" reads "Soup" as the quantity. That fails the number check, so the
                // optional yields "" and carries "Soup x ", and the name becomes "Soup x Salad".
                if (!valid)
                {
                    carry = resultText;
                    resultText = string.Empty;
                }
            }
            else
            {
                for (int j = 0; j < element.Tokens.Length; j++)
                {
                    TextToken token = element.Tokens[j];
                    string text = parsedElement.TokenValues[j];

                    // If there's a carry from a popped optional, it must belong to this mandatory token
                    if (carry != null)
                    {
                        if (token.IsReplaceable)
                        {
                            text = carry + text;
                            carry = null;
                        }
                        else
                            return null;
                    }

                    // Every mandatory token, literal or replaceable, needs non-empty text, so a
                    // missing literal fails the line.
                    if (text == string.Empty)
                        return null;

                    if (token.IsReplaceable && !_replaceableValidator.IsValid(token.Value, text, false))
                        return null;

                    resultText += text;
                }
            }

            // Each result is the whole element text with its literals, or empty for an absent or
            // rejected optional element.
            results.Add(resultText);
        }

        return results;
    }

    private List<ParsedElement>? Parse()
    {
        List<ParsedElement> parsedElements = [];
        // A replaceable's extent is unknown until the next literal is found, so it waits here. Two
        // replaceables with no literal between them fail the line.
        TextToken? lastReplaceable = null;
        ParsedElement? lastParsedElement = null;

        int cursor = 0;
        for (int i = 0; i < _elements.Count; i++)
        {
            Text element = _elements[i];
            ParsedElement parsedElement = new();
            parsedElements.Add(parsedElement);

            for (int t = 0; t < element.Tokens.Length; t++)
            {
                TextToken token = element.Tokens[t];

                if (token.IsReplaceable)
                {
                    if (lastReplaceable != null)
                        return null;

                    if (i == _elements.Count - 1 && t == element.Tokens.Length - 1) // last element and last token
                    {
                        // A replaceable final token takes the rest of the text, which may be
                        // empty.
                        string text = cursor != _text.Length ? _text[cursor..] : string.Empty;
                        parsedElement.TokenValues.Add(text);
                    }
                    else
                    {
                        lastReplaceable = token;
                        lastParsedElement = parsedElement;
                    }
                }
                else
                {
                    int index = _text.IndexOf(token.Value, cursor);

                    // A literal that is not found leaves the cursor in place and records empty
                    // text. Any waiting replaceable also gets empty text, unless the missing
                    // literal is the template's last token, in which case it takes the rest.
                    if (index == -1)
                    {
                        if (lastReplaceable != null)
                        {
                            string text = i == _elements.Count - 1 && t == element.Tokens.Length - 1 ? _text[cursor..] : string.Empty;
                            lastParsedElement!.TokenValues.Add(text);
                            lastReplaceable = null;
                            lastParsedElement = null;
                        }
                        
                        parsedElement.TokenValues.Add(string.Empty);
                        
                        continue;
                    }

                    if (lastReplaceable != null)
                    {
                        string text = index != cursor ? _text[cursor..index] : string.Empty;
                        lastParsedElement!.TokenValues.Add(text);
                        lastReplaceable = null;
                        lastParsedElement = null;
                    }
                    else if (index != cursor)
                    {
                        if (t == 0 && element.Optional)
                        {
                            parsedElement.TokenValues.Add(string.Empty);
                            break;
                        }

                        return null;
                    }

                    string parsedText = _text[index..(index + token.Value.Length)];
                    parsedElement.TokenValues.Add(parsedText);

                    cursor = index + token.Value.Length;
                }
            }
        }

        return parsedElements;
    }

    private class ParsedElement
    {
        internal List<string> TokenValues => _tokenValues;

        private readonly List<string> _tokenValues = [];
    }
}
