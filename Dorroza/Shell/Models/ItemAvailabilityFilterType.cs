namespace Dorroza.Shell.Models;

/// <summary>
/// Which items the availability dialog lists. Declared from its callers: nothing of this program
/// calls it.
/// </summary>
public enum ItemAvailabilityFilterType
{
    All,
    FrequentlyUsed,
    Limited,
    Unavailable
}
