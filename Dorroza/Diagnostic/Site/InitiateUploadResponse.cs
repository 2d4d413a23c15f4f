/*
 * Returned when an upload starts: the upload id, a next part number and a file size.
 */
namespace Dorroza.Diagnostic.Site;

public class InitiateUploadResponse
{
    public Guid UploadId { get; set; }

    public int NextPartNumber { get; set; }

    public int FileSize { get; set; }
}
