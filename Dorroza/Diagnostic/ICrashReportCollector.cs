namespace Dorroza.Diagnostic;

/// <summary>
/// Provides services for submission of crash reports.
/// </summary>
public interface ICrashReportCollector
{
    #region Methods

    /// <summary>
    /// Collects crash reports and uploads to the site.
    /// </summary>
    /// <param name="directory">The directory containing the crash reports to be reported.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task CollectAsync(string directory, CancellationToken cancellationToken);

    #endregion Methods
}
