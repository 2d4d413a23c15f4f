namespace Dorroza.Diagnostic;

/// <summary>
/// Provides services for submission of crash reports.
/// </summary>
internal interface ICrashReportCoordinator
{
    #region Methods

    /// <summary>
    /// Checks for crashes on startup and uploads crash reports if found.
    /// </summary>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/> yielding a <see cref="bool"/> which is true if a crash was found or false if the shutdown was clean.</returns>
    Task<bool> CheckStartupAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Performs periodic reporting of site diagnostic information.
    /// </summary>
    /// <param name="directory">The directory containing the crash reports to be reported.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task CollectAsync(string directory, CancellationToken cancellationToken);

    /// <summary>
    /// Records the shutdown time and generates a final crash report indicating a clean shutdown.
    /// </summary>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task RecordShutdownAsync();

    #endregion Methods
}
