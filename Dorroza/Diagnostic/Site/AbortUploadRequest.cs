/*
 * Carries the UploadId of the upload to abort, plus the inherited site and device.
 */
using Dorroza.DataAnnotations;

namespace Dorroza.Diagnostic.Site;

public class AbortUploadRequest: BaseUploadRequest
{
    [RequiredValue]
    public Guid UploadId { get; set; }
}
