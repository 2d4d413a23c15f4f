/*
 * Contract for filling named brace placeholders in a message with values.
 */
namespace Dorroza.Messaging;

public interface ITextMessageBuilder
{
    string Build(string message, IDictionary<string, string> replaceables);
}
