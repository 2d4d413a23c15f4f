/*
 * Replaceable value kinds, numbered from 0 to 6 in declaration order.
 */
namespace Dorroza.Printing.Templates.Replaceables
{
    public enum ReplaceableType : int
    {
        Date = 0,
        DateTime = 1,
        Number = 2,
        String = 3,
        Time = 4,
        Currency = 5,
        Phone = 6
    }
}
