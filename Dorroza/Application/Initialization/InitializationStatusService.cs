using System;
using Dorroza.Application.Initialization.Progress;
using Dorroza.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Dorroza.Application.Initialization;

// this service is used internally within this project to coordinate status among various class
// but we don't want to expose that coordination logic outside this project, hence the split
// between a public interface and an internal interface extending that interface
internal class InitializationStatusService(
  ITaskStatics taskStatics,
  ILogger<InitializationStatusService> logger) : IInitializationStatusServiceInternal
{
  public event Action<InitializationStatus>? StatusChanged;

  public void SetStatus(InitializationStatus status)
  {
    // Copies the status into a local that the queued delegate captures, so it runs with the status
    // that was passed in.
    var statusCopy = status;
    // run event handlers within their own context so they can't block our calling thread
    taskStatics.Run(() =>
    {
      // The delegate may run after SetStatus returns. An exception from any handler is logged here
      // and not passed back to the caller.
      try
      {
        StatusChanged?.Invoke(statusCopy);
      }
      catch (Exception exception)
      {
        logger.LogError(exception,
          "Error invoking initialization status changed event handler.");
      }

      return;
    });
  }
}
