/*
 * Provides order details to its view, including a readable list of the stations named by the
 * order's expo orders.
 */
using Station = Dorroza.Settings.Site.Station;
using Dorroza.PhoneNumber;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Shell.Resolvers;
using Dorroza.State;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Dialogs.OrderDetails;
public partial class DetailsContainer : ComponentBase
{
    [Inject]
    private IChannelResolver ChannelResolver { get; set; } = default!;

    [Inject]
    private ISettingsService SettingsService { get; set; } = default!;

    [Inject]
    private IPhoneNumberParser PhoneNumberParser { get; set; } = default!;

    [Parameter]
    public IOrder Order { get; set; } = default!;

    private string GetExpoStations()
    {
        var stations = new List<Station>();
        foreach (var expoOrder in Order.ExpoOrders)
        {
            var station = SettingsService.GetStation(expoOrder.Station, false);
            stations.Add(station);
        }

        // Sorts by name after Distinct, so stations named Pass and Bar give "Bar, Pass"; with no
        // expo orders the result is an empty string.
        return string.Join(", ", stations.Distinct().OrderBy(i => i.Name).Select(i => i.Name));
    }
}
