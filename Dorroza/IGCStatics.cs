/*
 * Exposes the garbage collector's total pause time as a TimeSpan behind an interface.
 */
namespace Dorroza;

public interface IGCStatics
{
    TimeSpan GetTotalPauseDuration();
}
