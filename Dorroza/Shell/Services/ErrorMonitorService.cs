/*
 * Passes each reported message and error type to OnErrorAdded subscribers; with no subscribers the
 * error is dropped.
 */
using Dorroza.Application.Status;

namespace Dorroza.Shell.Services;

internal class ErrorMonitorService: IErrorMonitorService
{
    public event Action<string, ErrorType>? OnErrorAdded;

    public void AddError(string message, ErrorType errorType)
    {
        this.OnErrorAdded?.Invoke(message, errorType);
    }
}
