/*
 * Element kind codes; each concrete element passes one to its base constructor, and IParent
 * containers switch on it to accept or refuse children.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public enum ElementType : int
    {
        Body = 0,
        Cut = 1,
        Exception = 2,
        Exceptions = 3,
        Feed = 4,
        Fill = 5,
        Group = 6,
        Image = 7,
        Item = 8,
        Items = 9,
        Line = 10,
        Modifier = 11,
        Modifiers = 12,
        QRCode = 13,
        Style = 14,
        Text = 15,
    }
}
