/*
 * Decides whether a make item may be released in a given context.
 */
namespace Dorroza.State.Services.Monitoring.Queue;

internal interface IMakeItemReleaseEvaluator
{
    bool CanRelease(IMakeItem item, MakeItemReleaseContext context);
}
