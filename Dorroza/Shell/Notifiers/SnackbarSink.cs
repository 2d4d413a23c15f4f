/*
 * A Serilog sink that forwards Error and Fatal events to SnackbarErrorEvents, as the rendered
 * message with any exception message appended on a new line.
 */
using Serilog.Core;
using Serilog.Events;

namespace Dorroza.Shell.Notifiers;

internal class SnackbarSink
    :   ILogEventSink
{
    #region Methods

    public void Emit(LogEvent logEvent)
    {
        if (logEvent.Level >= LogEventLevel.Error)
        {
            string message = logEvent.RenderMessage();

            if (logEvent.Exception is not null)
                message += $"\n{logEvent.Exception.Message}";

            SnackbarErrorEvents.RaiseError(message);
        }
    }

    #endregion Methods
}
