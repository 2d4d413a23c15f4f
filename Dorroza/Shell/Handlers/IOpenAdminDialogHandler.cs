namespace Dorroza.Shell.Handlers;

/// <summary>
/// Opens the admin dialog.
/// </summary>
internal interface IOpenAdminDialogHandler
{
    Task ExecuteAsync();
}
