namespace Dorroza.Application.Status;

/// <summary>
/// Holds the application's current status.
/// </summary>
public interface IApplicationStatusManager
{
    ApplicationStatus CurrentStatus { get; }

    event Action<ApplicationStatus>? StatusChanged;

    void UpdateStatus(ApplicationStatus newStatus);
}
