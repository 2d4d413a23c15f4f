/*
 * Supplies the current local time as a DateTimeOffset behind an interface so it can be
 * substituted.
 */
namespace Dorroza;

public interface ITimeProvider
{
    DateTimeOffset GetLocalNow();
}
