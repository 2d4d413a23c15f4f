using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Shell.Resolvers;
using Dorroza.State;
using Dorroza.Tests.Ordering;

namespace Dorroza.Tests.Shell;

public class ResolverTests
{
    private static ISettingsService Settings() => Fake.Of<ISettingsService>(
        ("GetDestination", (int number, bool inactive) => number == 7
            ? new Destination { Number = 7, Name = "Drive thru", OrderTimerVisible = true, ButtonConfig = 3 }
            : null!),
        ("GetButtonConfig", (int number, bool inactive) => new ButtonConfig { Number = number, ExpoDoneLabel = "Hand out", ExpoPrintVisible = false }),
        ("GetItemFormat", (int number, bool inactive) => number switch
        {
            1 => new ItemFormat { Number = 1, HighlightItem = true, Label = "Allergy" },
            2 => new ItemFormat { Number = 2, HighlightModifier = true },
            _ => null!
        }));

    [Fact]
    public void Destination_ButtonConfigAndNameComeFromTheOrdersDestination()
    {
        var buttons = new ButtonInfoProvider(Settings());
        var destinations = new DestinationResolver(Settings());

        Assert.Equal("Hand out", buttons.ExpoDoneLabel(7));
        Assert.False(buttons.ExpoPrintVisible(7));
        // An empty label in the config, or no destination, keeps the default label and shows the button.
        Assert.Equal(Dorroza.Shell.Resources.Ready, buttons.ExpoReadyLabel(7));
        Assert.True(buttons.ExpoPrintVisible(null));

        Assert.Equal("Drive thru", destinations.GetName(7, "DT"));
        Assert.Equal("DT", destinations.GetName(8, "DT"));
        Assert.True(destinations.IsOrderTimerVisible(7));
        Assert.False(destinations.IsOrderTimerVisible(null));
    }

    [Fact]
    public void ItemFormats_HighlightWithTheirLabelsAndServiceItemsAddUp()
    {
        var formats = new ItemFormatResolver(Settings());
        var item = Fake.Of<IOrderItem>(("get_ItemFormats", () => new List<int> { 1, 2, 9 }));

        Assert.True(formats.HighlightItem(item, out var labels));
        Assert.Equal(["Allergy"], labels);
        Assert.True(formats.HighlightModifier(item));
        Assert.False(formats.ShowModifierOnExpo(item));

        IOrderItem ServiceItem(Dictionary<int, int> counts, DateTimeOffset? canceled = null) => Fake.Of<IOrderItem>(
            ("get_ServiceItems", () => counts), ("get_CanceledTime", () => canceled));
        var order = Fake.Of<IOrder>(("get_Items", () => (IReadOnlyList<IOrderItem>)
        [
            ServiceItem(new() { [1] = 2 }),
            ServiceItem(new() { [1] = 1, [4] = 1 }),
            ServiceItem(new() { [1] = 5 }, DateTimeOffset.Now)
        ]));

        Assert.Equal(new Dictionary<int, int> { [1] = 3, [4] = 1 }, new ServiceItemResolver().GetServiceItems(order));
    }
}
