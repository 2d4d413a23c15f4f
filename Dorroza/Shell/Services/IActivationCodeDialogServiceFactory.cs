namespace Dorroza.Shell.Services;

/// <summary>
/// Creates one activation code service per activation dialog.
/// </summary>
internal interface IActivationCodeDialogServiceFactory
{
    IActivationCodeDialogService Create();
}
