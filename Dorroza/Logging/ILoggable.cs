using System.Text.Json;

namespace Dorroza.Logging;

/// <summary>
/// An object that gives the text to log for it, e.g. with its personal details left out.
/// </summary>
public interface ILoggable
{
    string GetLogMessage(JsonSerializerOptions options);
}
