namespace Dorroza.Shell.Handlers;

/// <summary>
/// Edits the application settings files.
/// </summary>
internal interface IEditAppSettingsHandler
{
    Task<bool> ExecuteAsync();
}
