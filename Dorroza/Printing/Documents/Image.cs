namespace Dorroza.Printing.Documents;

/// <summary>
/// Class to store information about an image to print.
/// </summary>
public class Image
{
    #region Properties

    /// <summary>
    /// The image key code.
    /// </summary>
    public byte KeyCode1 { get; set; } = (byte)' ';

    /// <summary>
    /// The image key code.
    /// </summary>
    public byte KeyCode2 { get; set; } = (byte)' ';

    #endregion

    #region Methods

    /// <summary>
    /// The key codes default to a space byte each.
    /// </summary>
    public Image Clone()
    {
        return new Image
        {
            KeyCode1 = KeyCode1,
            KeyCode2 = KeyCode2
        };
    }

    #endregion
}
