using Dorroza.Api.Order.Automation;
using Dorroza.State.Services;

namespace Dorroza.Ordering.Api;

/// <summary>
/// Turns the automation plan sent with an order, given as offsets from now, into the times of the
/// state order and of the items (and modifiers) that its index values point at.
/// </summary>
internal class AutomationTranslator(ITimeProvider timeProvider) : IAutomationTranslator
{
    private readonly ITimeProvider _timeProvider = timeProvider;

    /// <inheritdoc />
    public void Translate(OrderAutomation automation, NewOrder order)
    {
        var now = _timeProvider.GetLocalNow();

        order.Automation = new NewOrderAutomation
        {
            FinishTime = now + automation.FinishTime,
            FulfillTime = now + automation.FulfillTime,
            ReadyTime = now + automation.ReadyTime,
            ReleaseTime = now + automation.ReleaseTime
        };

        Translate(automation.Items, order.Items, now);
    }

    private static void Translate(ItemAutomation[]? automations, List<NewItem>? items, DateTimeOffset now)
    {
        if (automations == null || items == null)
            return;

        foreach (var automation in automations)
        {
            // An index that names no item of the order is passed over.
            if (automation.Index < 0 || automation.Index >= items.Count)
                continue;

            var item = items[automation.Index];

            item.Automation = new NewItemAutomation
            {
                Stations = automation.Stations?
                    .Select(s => new NewItemStationAutomation
                    {
                        FinishTime = now + s.FinishTime,
                        ReleaseTime = now + s.ReleaseTime,
                        StartTime = now + s.StartTime,
                        Station = s.Station
                    })
                    .ToArray()
            };

            Translate(automation.Modifiers, item.Modifiers, now);
        }
    }
}
