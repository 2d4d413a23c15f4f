namespace Dorroza.Diagnostic;

/// <summary>
/// Provides services for managing reporting of site diagnostic information.
/// </summary>
public interface IDiagnosticService
{
    #region Events

    /// <summary>
    /// Raised when a diagnostic upload has been completed.
    /// </summary>
    event Action DiagnosticUploadComplete;

    #endregion Events

    #region Methods

    /// <summary>
    /// Starts the service.
    /// </summary>
    Task StartAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Stops the service.
    /// </summary>
    Task StopAsync();

    /// <summary>
    /// Enqueues a request to upload diagnostic information.
    /// </summary>
    /// <param name="timestamp">The date and time of the request for uploading diagnostic information.</param>
    /// <returns>An <see cref="IDiagnosticJob"/> for investigating or cancelling the sharing.</returns>
    IDiagnosticJob EnqueueDiagnosticUpload(DateTimeOffset timestamp);

    /// <summary>
    /// Aborts an upload.
    /// </summary>
    /// <param name="uploadId">The identifier of the aborted upload to clean up.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task AbortUploadAsync(Guid uploadId, CancellationToken cancellationToken);

    #endregion Methods
}
