using Dorroza.Application.Initialization.Progress;

namespace Dorroza.Application.Initialization;

/// <summary>
/// Publishes the progress of application initialization.
/// </summary>
public interface IInitializationStatusService
{
    event Action<InitializationStatus>? StatusChanged;
}
