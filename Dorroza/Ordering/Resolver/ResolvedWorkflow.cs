/*
 * Read-only outcome of WorkflowResolver: the chosen workflow number or null, whether a workflow
 * matched the item directly, and whether the item is ignored.
 */
namespace Dorroza.Ordering.Resolver;

internal class ResolvedWorkflow( int? workflow,
                                 bool workflowMatched,
                                 bool itemIgnored)
{
    private readonly bool _itemIgnored = itemIgnored;
    private readonly int? _workFlow = workflow;
    private readonly bool _workflowMatched = workflowMatched;


    public bool ItemIgnored => _itemIgnored;
    public int? Workflow => _workFlow;
    public bool WorkflowMatched => _workflowMatched;
}
