namespace Dorroza.Diagnostic;

/// <summary>
/// Provides services for generating process dumps.
/// </summary>
public interface IProcessDumpGenerator
{
    #region Methods

    /// <summary>
    /// Generates the process dump.
    /// </summary>
    /// <param name="path">The full path for the process dump file to be created.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task GenerateAsync(string path, CancellationToken cancellationToken);

    #endregion Methods
}
