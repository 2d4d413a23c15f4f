/*
 * Station service for fulfillment devices that exposes the fulfillment queue for the configured
 * station number and asks state to create it when absent.
 */
using Dorroza.Application;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Shell.Services;
using Dorroza.State;

namespace Dorroza.Shell.Stations.Fulfillment.Services;

internal class CurrentFulfillmentStation(IDeviceHost deviceHost, IState state, ISettingsService settingsService) : CurrentStation(deviceHost, state, settingsService), ICurrentFulfillmentStation
{
    private readonly IState _state = state;

    public IFulfillmentQueue Queue => _state.GetFulfillmentQueue(Settings.Number, true);
}
