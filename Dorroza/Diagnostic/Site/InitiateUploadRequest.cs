/*
 * Starts an upload, adding a file size and a timestamp to the inherited site and device.
 */
using Dorroza.DataAnnotations;

namespace Dorroza.Diagnostic.Site;

public class InitiateUploadRequest: BaseUploadRequest
{
    [RequiredValue]
    public long FileSize { get; set; }

    [RequiredValue]
    public DateTimeOffset Timestamp { get; set; }
}
