/*
 * Holds the original message text together with the distinct, validated placeholder names the
 * parser found in it.
 */
namespace Dorroza.Messaging;

public class ParsedTextMessage
{
    public string Message { get; }
    public IReadOnlyList<string> Replaceables { get; }

    public ParsedTextMessage(string message, string[] replaceables)
    {
        Message = message;
        Replaceables = replaceables;
    }
}
