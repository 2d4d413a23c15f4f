/*
 * Sends one numbered part of an upload identified by UploadId.
 */
using Dorroza.DataAnnotations;
using Microsoft.AspNetCore.Http;

namespace Dorroza.Diagnostic.Site;

public class UploadPartRequest: BaseUploadRequest
{
    [RequiredValue]
    public Guid UploadId { get; set; }

    [RequiredValue]
    public int Number { get; set; }

    /// <summary>
    /// Not marked required like the other fields, so this may be null.
    /// </summary>
    public IFormFile? File { get; set; }

}
