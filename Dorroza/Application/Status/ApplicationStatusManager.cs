/*
 * Holds the current application status and raises StatusChanged only when UpdateStatus receives a
 * different value.
 */
namespace Dorroza.Application.Status;


internal class ApplicationStatusManager : IApplicationStatusManager
{
    public ApplicationStatus CurrentStatus => _currentStatus;


    public event Action<ApplicationStatus>? StatusChanged;


    public void UpdateStatus(ApplicationStatus newStatus)
    {
        if (_currentStatus != newStatus)
        {
            _currentStatus = newStatus;
            StatusChanged?.Invoke(newStatus);
        }
    }


    /// <summary>
    /// Holds the enum's default value until the first update.
    /// </summary>
    private ApplicationStatus _currentStatus;
}
