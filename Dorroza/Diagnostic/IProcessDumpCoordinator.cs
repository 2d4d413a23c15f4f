namespace Dorroza.Diagnostic;

/// <summary>
/// Provides services for generation of mini-dump crash reports.
/// </summary>
internal interface IProcessDumpCoordinator
{
    #region Methods

    /// <summary>
    /// Generates a crash report based on the the specified <paramref name="directory"/>.
    /// </summary>
    /// <param name="directory">The directory containing the crash reports to be reported.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task GenerateAsync(string directory, CancellationToken cancellationToken);

    #endregion Methods
}
