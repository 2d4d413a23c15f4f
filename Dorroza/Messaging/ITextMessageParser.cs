/*
 * Contract for validating a message and extracting the placeholder names it uses.
 */
namespace Dorroza.Messaging;

public interface ITextMessageParser
{
    ParsedTextMessage Parse(string message);
}
