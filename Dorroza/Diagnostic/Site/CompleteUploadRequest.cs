/*
 * Carries the UploadId of the upload to complete, plus the inherited site and device.
 */
using Dorroza.DataAnnotations;

namespace Dorroza.Diagnostic.Site;

public class CompleteUploadRequest : BaseUploadRequest
{
    [RequiredValue]
    public Guid UploadId { get; set; }
}
