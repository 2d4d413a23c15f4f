namespace Dorroza.Diagnostic;

/// <summary>
/// Provides services for generating site diagnostic information files.
/// </summary>
internal interface IDiagnosticFileGenerator
{
    #region Methods

    /// <summary>
    /// Generates all files containing diagnostic information for the site.
    /// </summary>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/> yielding a <see cref="string"/> containing the path for the archive containing the files.</returns>
    Task<string> GenerateAsync(CancellationToken cancellationToken);

    #endregion Methods
}
