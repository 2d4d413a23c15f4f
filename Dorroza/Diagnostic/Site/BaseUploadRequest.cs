/*
 * Site and device number fields inherited by the initiate, part, complete and abort upload
 * requests.
 */
using Dorroza.DataAnnotations;

namespace Dorroza.Diagnostic.Site;

public class BaseUploadRequest
{
    [RequiredValue]
    public Guid Site { get; set; }

    [RequiredValue]
    public int DeviceNumber { get; set; }
}
