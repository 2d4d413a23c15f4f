namespace Dorroza.Diagnostic;

/// <summary>
/// Provides services for uploading diagnostic files.
/// </summary>
internal interface IDiagnosticFileUploader
{
    #region Methods

    /// <summary>
    /// Uploads the current diagnostic files to the site.
    /// </summary>
    /// <param name="timestamp">The date and time that the diagnostic upload was requested.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task UploadAsync(DateTimeOffset timestamp, CancellationToken cancellationToken);

    /// <summary>
    /// Aborts an upload.
    /// </summary>
    /// <param name="uploadId">The identifier of the aborted upload to clean up.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task AbortUploadAsync(Guid uploadId, CancellationToken cancellationToken);

    #endregion Methods
}
