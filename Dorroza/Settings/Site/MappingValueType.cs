/*
 * Comparison kinds for a Mapping: numeric range, exact match or starts-with-word.
 */
namespace Dorroza.Settings.Site;

public enum MappingValueType
{
    NumericRange = 0,
    ExactMatch = 1,
    StartsWithWord = 2
}
