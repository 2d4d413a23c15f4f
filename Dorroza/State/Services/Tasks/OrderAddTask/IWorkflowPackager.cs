/*
 * Workflows go in with reference counts through Add and can be read back through Get. Package then
 * returns the workflow list alongside station id lists.
 */
#nullable enable
using Dorroza.State.Commands;

namespace Dorroza.State.Services.Tasks.OrderAddTask;

internal interface IWorkflowPackager
{
    void Add(int workflow, int referenceCount);

    OrderAddCommand.Workflow Get(int workflow);

    (
        List<OrderAddCommand.Workflow> Workflows,
        List<OrderAddCommand.StationIdList> StationIds
    ) Package();
}
