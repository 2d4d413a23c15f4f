/*
 * Tests whether a make item is neither finished nor canceled.
 */
using Dorroza.State;
namespace Dorroza.Shell.Extensions;
internal static class MakeItemExtensions
{
    public static bool IsNotFinished(this IMakeItem i)
    {
        return !i.IsFinished && !i.IsCanceled;
    }
}
