/*
 * Validates a message and lists the placeholder names it uses. Parse rejects null or empty text. A
 * single left-to-right scan then collects the text between braces and checks each name against the
 * injected registry. The distinct names come back with the original message, and an unknown name
 * stops parsing with InvalidReplaceableException.
 */
using Dorroza.Messaging.Replaceables;

namespace Dorroza.Messaging;

internal class TextMessageParser : ITextMessageParser
{
    private readonly IReplaceableRegistry _replaceableRegistry;

    public TextMessageParser(IReplaceableRegistry replaceableRegistry)
    {
        _replaceableRegistry = replaceableRegistry;
    }

    public ParsedTextMessage Parse(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            throw new ParserException("Message is empty.");
        }

        var replaceables = ParseReplaceables(message);

        return new(message, replaceables.ToArray());
    }

    private HashSet<string> ParseReplaceables(string message)
    {
        var replaceables = new HashSet<string>();
        bool collecting = false;
        string collectingReplaceable = string.Empty;

        for (int i = 0; i < message.Length; i++)
        {
            char c = message[i];

            // Keep track of whether we are collecting a replaceable or not;
            // an escaped "{{" stops collecting.
            if (c == '{')
            {
                // A second "{" right after an opening one counts as an escape: in
                // "{{RequestedTime}", collecting stops, the name is skipped and the trailing "}"
                // is ignored.
                if (collecting && collectingReplaceable.Length == 0)
                {
                    collecting = false;
                    collectingReplaceable = string.Empty;
                }
                else
                {
                    collecting = true;
                }

                continue;
            }
            else if (c == '}')
            {
                if (collecting && collectingReplaceable is not null)
                {
                    // Throw when replaceable doesn't exist.
                    if (!_replaceableRegistry.IsReplaceable(collectingReplaceable))
                    {
                        throw new InvalidReplaceableException(collectingReplaceable);
                    }

                    // The set drops repeats, so "{SiteName} {SiteName}" yields one name.
                    replaceables.Add(collectingReplaceable);
                    collecting = false;
                    collectingReplaceable = string.Empty;
                }

                continue;
            }

            // Only collect when we are collecting and are in between { }
            if (collecting)
            {
                collectingReplaceable += c;
            }
        }

        return replaceables;
    }
}
