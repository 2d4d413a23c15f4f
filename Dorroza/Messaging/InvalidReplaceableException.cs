/*
 * Signals a placeholder name the registry does not know, carrying that name.
 */
namespace Dorroza.Messaging;

public class InvalidReplaceableException : ParserException
{
    public string Replaceable { get; }

    public InvalidReplaceableException(string replaceable) : base()
    {
        Replaceable = replaceable;
    }
}
