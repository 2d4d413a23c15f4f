/*
 * A static event hub: RaiseError passes a message to every ErrorLogged subscriber and does nothing
 * when there are none.
 */
namespace Dorroza.Shell.Notifiers;

internal static class SnackbarErrorEvents
{
    #region Events

    public static event Action<string>? ErrorLogged;

    #endregion Events

    #region Methods

    public static void RaiseError(string message)
        => ErrorLogged?.Invoke(message);

    #endregion Methods
}
