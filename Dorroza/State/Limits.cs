/*
 * Holds shared numeric limits for state, here a quantity ceiling of 9999.
 */
namespace Dorroza.State;

public static class Limits
{
    public const int MaxQuantity = 9999;
}
