/*
 * Base error for parse failures; the message text is optional and may be null.
 */
namespace Dorroza.Messaging;

public class ParserException : Exception
{
    public ParserException(string? message = null) : base(message)
    {
    }
}
