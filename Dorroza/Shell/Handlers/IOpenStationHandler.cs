namespace Dorroza.Shell.Handlers;

/// <summary>
/// Opens a station.
/// </summary>
internal interface IOpenStationHandler
{
    Task ExecuteAsync(int number);
}
