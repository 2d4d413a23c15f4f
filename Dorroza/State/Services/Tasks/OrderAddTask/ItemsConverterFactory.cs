/*
 * Creates one ItemsConverter per request from that request's items, workflow packager and
 * destination. The sorter, settings service and step duration provider are given to the factory
 * once, at construction.
 */
using Dorroza.State.Commands;
using Dorroza.Settings;

namespace Dorroza.State.Services.Tasks.OrderAddTask;
internal class ItemsConverterFactory : IItemsConverterFactory
{
    private readonly IItemSorter _itemSorter;
    private readonly ISettingsService _settingsService;
    private readonly IStepDurationProvider _stepDurationProvider;

    public ItemsConverterFactory(ISettingsService settingsService, IItemSorter itemSorter, IStepDurationProvider stepDurationProvider)
    {
        _itemSorter = itemSorter;
        _settingsService = settingsService;
        _stepDurationProvider = stepDurationProvider;
    }

    /// <summary>
    /// The workflowProvider argument is the packager that the converter adds workflows to.
    /// </summary>
    public IItemsConverter CreateConverter(List<NewItem> items, IWorkflowPackager workflowProvider, int? destination)
        => new ItemsConverter(items, workflowProvider, _settingsService, _itemSorter, destination, _stepDurationProvider);
}
