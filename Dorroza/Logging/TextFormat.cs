/*
 * The output style chosen by LoggingSettings.CreateTextFormatter: JSON or plain text.
 */
namespace Dorroza.Logging;

public enum TextFormat
{
    Plain,
    Json
}
