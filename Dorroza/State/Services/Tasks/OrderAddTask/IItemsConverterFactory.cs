/*
 * Factory that creates an items converter from items, a workflow packager and an optional
 * destination.
 */
#nullable enable
namespace Dorroza.State.Services.Tasks.OrderAddTask;

internal interface IItemsConverterFactory
{
    IItemsConverter CreateConverter(
        List<NewItem> items,
        IWorkflowPackager workflowPackager,
        int? destination);
}
