namespace Dorroza.Application.Restart;

/// <summary>
/// Provides services to restart the application.
/// </summary>
public interface IApplicationRestarter
{
    #region Events

    /// <summary>
    /// Invoked when the application has indicated that it will be restarted.
    /// </summary>
    event Func<Task> Restarting;

    #endregion Events

    #region Methods

    /// <summary>
    /// Restarts the application.
    /// </summary>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task RestartAsync();

    #endregion Methods
}
