/*
 * Builds a diagnostic package and sends it to the diagnostic service as a chunked multipart
 * upload. UploadAsync gets a zip path from the generator, reports its size to InitiateUploadAsync,
 * posts the file in numbered parts, then calls CompleteUploadAsync with the same upload id, and
 * deletes the package file whatever the outcome. AbortUploadAsync cancels an upload by id on its
 * own. Every server call carries the site and number from the host device properties; a
 * NotAvailable communication result is logged as a warning and swallowed, other failures are
 * rethrown.
 */
using Dorroza.Application;
using Dorroza.Communication.Server.Connection;
using Dorroza.Diagnostic.Server;
using Dorroza.Diagnostic.Site;
using Dorroza.IO;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Diagnostic
{
    internal class DiagnosticFileUploader : IDiagnosticFileUploader
    {
        private readonly IDiagnosticServiceClient _diagnosticServiceClient;
        private readonly IDiagnosticFileGenerator _fileGenerator;
        private readonly Dorroza.IO.IFileSystem _fileSystem;
        private readonly IFileStreamFactory _fileStreamFactory;
        private readonly IDeviceHostConfigProperties _hostDevice;
        private readonly ILogger _logger;

        public DiagnosticFileUploader(IDiagnosticServiceClient diagnosticServiceClient, 
            IDiagnosticFileGenerator fileGenerator, 
            IDeviceHostConfigProperties hostDevice, 
            IFileSystem fileSystem,
            IFileStreamFactory fileStreamFactory,
            ILogger<DiagnosticService> logger)
        {
            _diagnosticServiceClient = diagnosticServiceClient;
            _fileGenerator = fileGenerator;
            _fileSystem = fileSystem;
            _fileStreamFactory = fileStreamFactory;
            _hostDevice = hostDevice;
            _logger = logger;
        }

        public async Task AbortUploadAsync(Guid uploadId, CancellationToken cancellationToken)
        {
            try
            {
                await _diagnosticServiceClient.AbortUploadAsync(uploadId, _hostDevice.Site, _hostDevice.Number, cancellationToken);
            }
            catch (ServerCommunicationException e)
            {
                // A communication issue is logged and swallowed, so callers cannot tell an abort
                // that never reached the server from one that did.
                if (e.Result == ServerResult.NotAvailable)
                {
                    _logger.LogWarning("Communication issue aborting the upload: {Message}", e.Message);
                }
                else
                {
                    _logger.LogError(e, "Unexpected server error aborting the upload.");
                    throw;
                }
            }
            catch (Exception e) 
            {
                _logger.LogError(e, "Unexpected error aborting the upload.");
                throw;
            }
        }

        public async Task UploadAsync(DateTimeOffset timestamp, CancellationToken cancellationToken)
        {
            // Starts empty so the finally block can tell whether a file was produced; if
            // GenerateAsync throws, nothing is deleted.
            string filePath = string.Empty;
            try
            {
                filePath = await _fileGenerator.GenerateAsync(cancellationToken);

                var fileSize = _fileSystem.GetFileSize(filePath);
                // The response supplies the upload id used by every later call and the FileSize
                // value that UploadFileAsync uses as its part size.
                var initiateResponse = await _diagnosticServiceClient.InitiateUploadAsync(fileSize, _hostDevice.Site, _hostDevice.Number, timestamp, cancellationToken);
                await UploadFileAsync(filePath, initiateResponse.UploadId, initiateResponse.FileSize, cancellationToken);
                await _diagnosticServiceClient.CompleteUploadAsync(initiateResponse.UploadId, _hostDevice.Site, _hostDevice.Number, cancellationToken);

                _logger.LogInformation("Log files uploaded successfully.");
            }
            catch (ServerCommunicationException e)
            {
                // A communication issue ends the upload quietly without calling CompleteUploadAsync;
                // the server-side upload is left open.
                if (e.Result == ServerResult.NotAvailable)
                {
                    _logger.LogWarning("Communication issue sending file to the server: {Message}", e.Message);
                }
                else
                {
                    _logger.LogError(e, "Unexpected error sending file to the server.");
                    throw;
                }
            }
            catch (OperationCanceledException e)
            {
                // Only expected when we are shutting down.
                if (cancellationToken.IsCancellationRequested)
                {
                    _logger.LogInformation("Diagnostic upload stopped because the operation was canceled (e.g. application shutting down).");
                }
                else
                {
                    _logger.LogError(e, "Upload was canceled (possibly by the server, client timeout, or connection closed): {Message}", e.Message);
                }
                throw;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Unexpected error uploading diagnostic files.");
                throw;
            }
            finally
            {
                // Always clean up even if we throw an exception.
                if (!string.IsNullOrEmpty(filePath) && _fileSystem.FileExists(filePath))
                {
                    _fileSystem.DeleteFile(filePath);
                }
            }
        }

        /// <summary>
        /// Reads the file in order into one buffer of partSize bytes and posts each read as a part
        /// numbered from 1. Trace: a 25,000-byte file with partSize 10,000 gives parts 1, 2 and 3
        /// of 10,000, 10,000 and 5,000 bytes when each read fills the buffer; a shorter read just
        /// makes a smaller part. With partSize 0 the first read returns 0 and no part is sent.
        /// </summary>
        private async Task UploadFileAsync(string filePath, Guid uploadId, int partSize, CancellationToken cancellationToken)
        {
            using var fileStream = _fileStreamFactory.Create(filePath, FileMode.Open, FileAccess.Read);
            var buffer = new byte[partSize];
            var part = 1;

            int bytesRead;
            while ((bytesRead = await fileStream.ReadAsync(buffer, cancellationToken)) > 0)
            {
                // The stream wraps the shared buffer without copying, so each part must be sent
                // before the next read overwrites it; awaiting UploadPartAsync inside the loop
                // ensures that.
                using var partStream = new MemoryStream(buffer, 0, bytesRead);
                var content = new MultipartFormDataContent
                {
                    { new StreamContent(partStream), "file", "logs.zip" },
                    { new StringContent(uploadId.ToString()), "uploadId" },
                    { new StringContent(part.ToString()), "number" },
                    { new StringContent(_hostDevice.Site.ToString()), "site" },
                    { new StringContent(_hostDevice.Number.ToString()), "deviceNumber" }
                };

                try
                {
                    // Only an Error result with a Conflict status is tolerated, after which the
                    // loop moves on to the next part number; any other exception propagates to
                    // UploadAsync.
                    await _diagnosticServiceClient.UploadPartAsync(content, cancellationToken);
                }
                catch (ServerCommunicationException e) when (e.Result == ServerResult.Error && e.HttpStatusCode == HttpStatusCode.Conflict)
                {
                    _logger.LogWarning("Upload of diagnostic file part {Part} timed out and was retried.", part);
                    // Slowness when the system is under load or network latency can occasionally cause this error.
                }

                part++;
            }
        }
    }
}
