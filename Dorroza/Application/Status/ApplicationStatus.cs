namespace Dorroza.Application.Status;

/// <summary>
/// The application's life-cycle status.
/// </summary>
public enum ApplicationStatus
{
    Initializing,
    Running,
    ApplicationUpdating,
    ApplicationRestarting,
    Terminating,
}
