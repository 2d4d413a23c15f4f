/*
 * Status filters InProgress (0, the default) and All (1).
 */
namespace Dorroza.Settings.Site;

public enum StatusFilterType
{
    InProgress = 0,
    All = 1
}
