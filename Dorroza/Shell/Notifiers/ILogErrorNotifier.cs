namespace Dorroza.Shell.Notifiers;

/// <summary>
/// Raises the errors that the log records.
/// </summary>
internal interface ILogErrorNotifier
{
    event Action<string>? ErrorLogged;
    void NotifyError(string message);
}
