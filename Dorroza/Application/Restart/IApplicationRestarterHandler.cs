namespace Dorroza.Application.Restart;

/// <summary>
/// Restarts the application when the server or the leader asks this device to.
/// </summary>
internal interface IApplicationRestarterHandler
{
    void Initialize(CancellationToken cancellationToken);

    void Terminate();
}
