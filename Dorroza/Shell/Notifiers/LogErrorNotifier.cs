/*
 * Relays messages from the static SnackbarErrorEvents.ErrorLogged event to this instance's own
 * ErrorLogged event. The subscription is made in the constructor, so each instance forwards every
 * message raised.
 */
namespace Dorroza.Shell.Notifiers;

internal class LogErrorNotifier
    :   ILogErrorNotifier
{
    #region Constructors

    public LogErrorNotifier() =>
            SnackbarErrorEvents.ErrorLogged += NotifyError;

    #endregion Constructors

    #region Events

    public event Action<string>? ErrorLogged;

    #endregion Events

    #region Methods

    public void NotifyError(string message)
        => ErrorLogged?.Invoke(message);

    #endregion Methods
}
