/*
 * Factory that creates a workflow packager for an optional destination.
 */
#nullable enable
namespace Dorroza.State.Services.Tasks.OrderAddTask;

internal interface IWorkflowPackagerFactory
{
    IWorkflowPackager CreatePackager(int? destination);
}
