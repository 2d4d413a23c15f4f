/*
 * Current station for the expo screen, adding its expo queue, which is fetched from the state
 * again on each read of Queue.
 */
using Dorroza.Application;
using Dorroza.Settings;
using Dorroza.Shell.Services;
using Dorroza.State;

namespace Dorroza.Shell.Stations.Expo.Services;

internal class CurrentExpoStation(IDeviceHost deviceHost, IState state,
                                  ISettingsService settingsService)
    : CurrentStation(deviceHost, state, settingsService), ICurrentExpoStation
{
    private readonly IState _state = state;

    public IExpoQueue Queue => _state.GetExpoQueue(Settings.Number, true);
}
