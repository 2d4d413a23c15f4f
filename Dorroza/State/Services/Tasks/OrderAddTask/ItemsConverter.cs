/*
 * Turns the request's new items into order-add command items: it sorts the top level and converts
 * each item's modifiers recursively beneath it. Each item gets a fresh Id, and empty optional
 * lists become null. Its workflow is decided against settings and its parent. Each workflow
 * assigned is added with the item's quantity to the shared packager, which later supplies the
 * steps that filter step durations.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Tasks.OrderAddTask;
using Dorroza.Settings;
using Dorroza.Settings.Site;

namespace Dorroza.State.Services.Tasks.OrderAddTask;
internal class ItemsConverter : IItemsConverter
{
    /// <summary>
    /// Destination of the order, or null. It is used only to decide IgnoreWorkflow.
    /// </summary>
    private readonly int? _destination;
    private readonly List<NewItem> _items;
    private readonly IItemSorter _itemSorter;
    private readonly ISettingsService _settingsService;
    private readonly IWorkflowPackager _workflowPackager;
    private readonly IStepDurationProvider _stepDurationProvider;

    public ItemsConverter(
        List<NewItem> items,
        IWorkflowPackager workflowPackager,
        ISettingsService settingsService,
        IItemSorter itemSorter,
        int? destination,
        IStepDurationProvider stepDurationProvider)
    {
        _destination = destination;
        _items = items;
        _itemSorter = itemSorter;
        _settingsService = settingsService;
        _workflowPackager = workflowPackager;
        _stepDurationProvider = stepDurationProvider;
    }

    public List<OrderAddCommand.Item> Convert()
    {
        var items = _itemSorter.SortItems(_items);
        return ConvertItems(items, null);
    }

    private OrderAddCommand.Item ConvertItem(NewItem item, NewItem? parentItem)
    {
        var orderItem = new OrderAddCommand.Item
        {
            Automation = ConvertAutomation(item.Automation),
            Guest = item.Guest,
            Id = Guid.NewGuid(),
            Ignored = item.Ignored,
            IgnoreWorkflow = ShouldIgnoreWorkflow(item.Workflow),
            KeyIngredients = ConvertKeyIngredients(item.KeyIngredients),
            SettingsItem = item.Item,
            ItemFormats = item.ItemFormats?.Count > 0 ? item.ItemFormats : null,
            Name = item.Name,
            Notes = item.Notes,
            Price = item.Price,
            Quantity = item.Quantity,
            ServiceItems = ConvertServiceItems(item.ServiceItems),
            SourceGroupId = item.SourceGroupId,
            SourceId = item.SourceId,
            WorkflowMatched = item.WorkflowMatched
        };

        // A top-level item keeps its workflow. A modifier keeps one only when it differs from its
        // parent's and settings hold that workflow with a non-manual target. A modifier sharing
        // its parent's workflow gets none and is not added to the packager.
        if (item.Workflow != null)
        {
            if (parentItem == null)
            {
                orderItem.Workflow = item.Workflow.Value;
                _workflowPackager.Add(item.Workflow.Value, item.Quantity);
            }
            else if (item.Workflow != parentItem.Workflow)
            {
                if (_settingsService.GetWorkflow(item.Workflow.Value, true) is { Target: not WorkflowTarget.Manual })
                {
                    orderItem.Workflow = item.Workflow.Value;
                    _workflowPackager.Add(item.Workflow.Value, item.Quantity);
                }
            }
        }

        // This call comes after the packager Add above, so GetItemDurations can fetch the workflow
        // just added.
        orderItem.Durations = GetItemDurations(item, orderItem.Workflow, parentItem != null);

        // Modifiers are converted with this item as parent and are not sorted. A nested modifier
        // is compared with its direct parent, not with the top-level item.
        if (item.Modifiers?.Count > 0)
            orderItem.Modifiers = ConvertItems(item.Modifiers, item);

        return orderItem;
    }

    private static OrderAddCommand.ItemAutomation? ConvertAutomation(NewItemAutomation? automation)
    {
        if (automation == null)
            return null;

        return new OrderAddCommand.ItemAutomation
        {
            Stations = automation.Stations.Select(s => new OrderAddCommand.StationAutomation
            {
                Station = s.Station,
                ReleaseTime = s.ReleaseTime,
                StartTime = s.StartTime,
                FinishTime = s.FinishTime
            }).ToArray()
        };
    }

    private List<OrderAddCommand.Item> ConvertItems(List<NewItem> items, NewItem? parentItem)
        => items.Select(i => ConvertItem(i, parentItem)).ToList();

    private static List<OrderAddCommand.ItemKeyIngredient>? ConvertKeyIngredients(List<NewItemKeyIngredient>? keyIngredients)
    {
        if (keyIngredients == null || keyIngredients.Count == 0)
            return null;

        return keyIngredients.Select(i => new OrderAddCommand.ItemKeyIngredient
        {
            KeyIngredient = i.KeyIngredient,
            Multiplier = i.Multiplier
        }).ToList();
    }

    /// <summary>
    /// A null list gives an empty dictionary. Two entries with the same ServiceItem make
    /// ToDictionary throw ArgumentException.
    /// </summary>
    private static Dictionary<int, int> ConvertServiceItems(List<NewItemServiceItem>? serviceItems)
        => serviceItems?.ToDictionary(i => i.ServiceItem, i => i.Count) ?? [];

    /// <summary>
    /// Only top-level items with a workflow get durations. Durations for steps missing from the
    /// packaged workflow are dropped, and an empty result becomes null. For example, durations for
    /// steps 1, 2 and 7 against a workflow with steps 1 and 2 keep only 1 and 2.
    /// </summary>
    private List<OrderAddCommand.ItemDuration>? GetItemDurations(NewItem item, int? workflowNumber, bool isModifier)
    {
        if (isModifier)
            return null;

        if (workflowNumber == null)
            return null;

        var stepDurations = _stepDurationProvider.GetItemDurations(item);
        if (stepDurations == null || stepDurations.Count == 0)
            return null;

        var workflow = _workflowPackager.Get(workflowNumber.Value);
        var durations = stepDurations
            .Where(d => workflow.Steps.Any(s => s.Number == d.Step))
            .Select(d => new OrderAddCommand.ItemDuration
            {
                Step = d.Step,
                Duration = d.Duration
            })
            .ToList();

        return durations.Count > 0 ? durations : null;
    }

    /// <summary>
    /// Returns true only when settings hold the workflow, it is limited by destination, and the
    /// destination is null or not listed. With Destinations {2, 5}, destination 3 or null gives
    /// true, and 5 gives false.
    /// </summary>
    private bool ShouldIgnoreWorkflow(int? workflow)
    {
        if (workflow == null)
            return false;

        var settingsWorkflow = _settingsService.GetWorkflow(workflow.Value, true);

        return settingsWorkflow != null && settingsWorkflow.LimitedByDestination && (_destination == null || !settingsWorkflow.Destinations.Contains(_destination.Value));
    }
}
