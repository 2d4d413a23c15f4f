/*
 * Underline modes used by the Underline style attribute; None is zero.
 */
namespace Dorroza.Printing.Templates
{
    public enum Underline : int
    {
        None = 0,
        Single = 1,
        Double = 2,
    }
}
