/*
 * Declares resolving a named source item to a workflow, or null, given parent workflow and
 * destination.
 */
namespace Dorroza.Ordering.Resolver;

internal interface IWorkflowResolver
{
    ResolvedWorkflow? Resolve(
        string name,
        string? sourceId,
        string? sourceGroupId,
        int? item,
        int? parentWorkflow,
        int? destination
    );
}
