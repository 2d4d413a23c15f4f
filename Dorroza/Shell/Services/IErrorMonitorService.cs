using Dorroza.Application.Status;

namespace Dorroza.Shell.Services;

/// <summary>
/// Passes errors on to the error dialog.
/// </summary>
internal interface IErrorMonitorService
{
    event Action<string, ErrorType>? OnErrorAdded;
    void AddError(string message, ErrorType errorType);
}
