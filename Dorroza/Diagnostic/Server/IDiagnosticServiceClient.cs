using System.Net.Http;
using Dorroza.Diagnostic.Site;

namespace Dorroza.Diagnostic.Server;

/// <summary>
/// Provides services for sending diagnostic requests.
/// </summary>
internal interface IDiagnosticServiceClient
{
    #region Methods

    /// <summary>
    /// Initiates the upload of a diagnostic file.
    /// </summary>
    /// <param name="fileSize">The total file size.</param>
    /// <param name="site">The site identifier.</param>
    /// <param name="deviceNumber">The device number.</param>
    /// <param name="timestamp">The date and time of the diagnostic file creation.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/> yielding an <see cref="InitiateUploadResponse"/> containing the URSL to which file parts can be uploaded.</returns>
    Task<InitiateUploadResponse> InitiateUploadAsync(long fileSize, Guid site, int deviceNumber, DateTimeOffset timestamp, CancellationToken cancellationToken);

    /// <summary>
    /// Aborts an upload.
    /// </summary>
    /// <param name="uploadId">The upload identifier.</param>
    /// <param name="site">The site identifier.</param>
    /// <param name="deviceNumber">The device number.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task AbortUploadAsync(Guid uploadId, Guid site, int deviceNumber, CancellationToken cancellationToken);

    /// <summary>
    /// Uploads a part of a file in a diagnostic upload.
    /// </summary>
    /// <param name="content">The <see cref="HttpContent"/> of the upload part.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task UploadPartAsync(HttpContent content, CancellationToken cancellationToken);

    /// <summary>
    /// Completes the upload of a diagnostic file.
    /// </summary>
    /// <param name="uploadId">The upload identifier.</param>
    /// <param name="deviceNumber">The device number.</param>
    /// <param name="site">The site identifier.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task CompleteUploadAsync(Guid uploadId, Guid site, int deviceNumber, CancellationToken cancellationToken);

    #endregion Methods
}
