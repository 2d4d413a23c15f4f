namespace Dorroza.Printing.Documents;

/// <summary>
/// Class defining the commands required to print a document.
/// </summary>
public class Document
{
    public required List<Line> Lines { get; set; }

    public double Width { get; set; }

    #region Methods

    /// <summary>
    /// Deep copy: every line, and each line's blocks, image and QR code, is cloned, so editing the
    /// copy never changes the original.
    /// </summary>
    public Document Clone()
    {
        return new Document
        {
            Lines = [.. Lines.Select(l => l.Clone())],
            Width = Width
        };
    }


    #endregion
}
