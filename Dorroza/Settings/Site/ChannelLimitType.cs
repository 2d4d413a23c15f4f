/*
 * Channel limit modes None (0, the default), Inclusive and Exclusive.
 */
namespace Dorroza.Settings.Site;

public enum ChannelLimitType
{
    None = 0,
    Inclusive = 1,
    Exclusive = 2
}
