namespace Dorroza.Shell.Handlers;

/// <summary>
/// Exits the application.
/// </summary>
internal interface IExitApplicationHandler
{
    void Execute(string? reason = null);
}
