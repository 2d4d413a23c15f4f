namespace Dorroza.Shell.Handlers;

/// <summary>
/// Closes a station after the user confirms.
/// </summary>
internal interface ICloseStationHandler
{
    Task ExecuteAsync(int number);
}
