using Dorroza.Ingestion.Printer.Generation.Replaceables;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates;
using Dorroza.Printing.Templates.Elements;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace Dorroza.Ingestion.Printer.Generation
{
    using Text = Dorroza.Printing.Templates.Elements.Text;
  /// <summary>
  /// Matches one template text line against one printed text block and pulls out its replaceable
  /// values; a null result means no match.
  /// </summary>
  internal class TextParser : ITextParser
  {
    private readonly ILogger _logger;
    private readonly IReplaceableValidator _replaceableValidator;

    public TextParser(IReplaceableValidator replaceableValidator, ILogger<TextParser> logger)
    {
      _logger = logger;
      _replaceableValidator = replaceableValidator;
    }

    /*==================================================================================================================== 
      ITextParser
    ====================================================================================================================*/

    public ParsedText Parse(Text template, TextBlock document)
    {
      // An empty template matches nothing, and a single token takes a simpler path that needs no
      // position tracking.
      if (template.Tokens.Length == 0)
      {
        return null;
      }
      else if (template.Tokens.Length == 1)
      {
        return ParseSingle(template, document);
      }
      return ParseMultiple(template, document);
    }

    private static string GetDocumentText(TextBlock document, Text template)
    {
      // Template texts have no justified alignment here, so a leading tab is never dropped.
      return document.Text;
    }

    private bool IsValidReplaceableValue(string name, string value, byte confidence)
    {
      // Confidence above 50 is passed as a flag, so the validator only learns whether earlier
      // non-blank values were found.
      bool isValid = _replaceableValidator.IsValid(name, value, confidence > 50);
      if (!isValid)
      {
        _logger.LogError("Invalid value for replaceable {Name}: {Value}", name, value);
      }
      return isValid;
    }

    private ParsedText ParseMultiple(Text template, TextBlock document)
    {
      string text = GetDocumentText(document, template);
      TextToken replaceable = null;
      int textPosition = 0;
      List<string> values = new List<string>();
      // Starts at 50 so nothing counts as confident until at least one non-blank value has been
      // taken; each one adds 10, e.g. two values give 70.
      byte confidence = 50;

      foreach (TextToken token in template.Tokens)
      {
        if (token.IsReplaceable)
        {
          // We don't currently support two replaceables in a row
          if (replaceable != null)
          {
            // Two replaceables in a row leave no literal text between them to show where one value
            // ends.
            return null;
          }
          replaceable = token;

        }
        else
        {
          // Searches from the current position, so literals must appear in template order; a
          // literal found earlier in the text is ignored.
          int iTokenValue = text.IndexOf(token.Value, textPosition);

          // If the document text does not contain the token, parsing failed
          if (iTokenValue == -1)
          {
            return null;
          }

          // If the found token is at our current position in the document text, move position forward
          if (iTokenValue == textPosition)
          {
            // If there was a replaceable right before this token, parsing failed
            if (replaceable != null)
            {
              // A replaceable directly followed by its literal would capture an empty value, and
              // that is treated as no match.
              return null;
            }
            textPosition += token.Value.Length;

          }
          // If the found token is not at our current position and there was a replaceable right before this token, take its value
          else if (replaceable != null)
          {
            string replaceableValue = text[textPosition..iTokenValue];

            // Check if the value of the replaceable is safe 
            if (IsValidReplaceableValue(replaceable.Value, replaceableValue, confidence))
            {
              // Blank values are kept in the result but do not raise confidence.
              if (replaceableValue.Trim() != string.Empty)
              {
                confidence += 10;
              }
              values.Add(replaceableValue);
            }
            else
            {
              return null;
            }

            // Clear replaceable and move document position forward
            replaceable = null;
            textPosition = iTokenValue + token.Value.Length;

          }
          else
          {
            // Text found between two literals with no replaceable to take it means the document
            // does not fit this template.
            return null;
          }
        }
      }

      if (replaceable != null)
      {
        // If there is a replaceable at the end but we are at the end of document, parsing failed
        if (textPosition == text.Length)
        {
          // A trailing replaceable needs at least one character left; a document that ends right
          // after the last literal fails.
          return null;
        }

        // A trailing replaceable takes the rest of the line, including any trailing spaces.
        string replaceableValue = text[textPosition..];

        // Check if the value of the replaceable is safe
        if (IsValidReplaceableValue(replaceable.Value, replaceableValue, confidence))
        {
          values.Add(replaceableValue);
        }
        else
        {
          return null;
        }
      }

      return new ParsedText(values.ToArray());
    }

    private ParsedText ParseSingle(Text template, TextBlock document)
    {
      TextToken token = template.Tokens[0];
      if (token.IsReplaceable)
      {
        // Unlike the multi-token path, the raw text is used here, so a leading tab is never
        // stripped.
        string value = document.Text;
        if (IsValidReplaceableValue(token.Value, value, 50))
        {
          return new ParsedText(new[] { value });
        }
        return null;
      }
      if (!document.Text.StartsWith(token.Value))
      {
        return null;
      }
      if (document.Text.Length == token.Value.Length)
      {
        return new ParsedText(System.Array.Empty<string>());
      }
      string remaining = document.Text[token.Value.Length..];
      // A lone literal still matches when only whitespace follows it, e.g. "TOTAL   " against
      // "TOTAL".
      if (string.IsNullOrWhiteSpace(remaining))
      {
        return new ParsedText(System.Array.Empty<string>());
      }
      return null;
    }
  }
}
