using Dorroza.Application.Initialization.Progress;

namespace Dorroza.Application.Initialization;

internal interface IInitializationStatusServiceInternal : IInitializationStatusService
{
    void SetStatus(InitializationStatus status);
}
