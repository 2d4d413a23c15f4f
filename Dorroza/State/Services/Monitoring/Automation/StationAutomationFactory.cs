/*
 * Chooses the automation class from a station's configured type, taking that station's queue from
 * state and a primary-device tracker built for its station number. All three kinds share the state
 * service and time provider. Other station types get null, which AutomationService treats as
 * having no automation.
 */
using Dorroza.State.Services.Monitoring.Queue;

namespace Dorroza.State.Services.Monitoring.Automation;
using Station = Dorroza.Settings.Site.Station;

/// <summary>
/// Creates the <see cref="IStationAutomation"/> instance for an expo, fulfillment or make station.
/// </summary>
internal class StationAutomationFactory : IStationAutomationFactory
{
    private readonly IPrimaryStationDeviceTrackerFactory _primaryStationDeviceTrackerFactory;
    private readonly IState _state;
    private readonly IStateService _stateService;
    private readonly ITimeProvider _timeProvider;

    public StationAutomationFactory(
        IState state,
        IStateService stateService,
        IPrimaryStationDeviceTrackerFactory primaryStationDeviceTrackerFactory,
        ITimeProvider timeProvider)
    {
        _primaryStationDeviceTrackerFactory = primaryStationDeviceTrackerFactory;
        _state = state;
        _stateService = stateService;
        _timeProvider = timeProvider;
    }

    public IStationAutomation? CreateStation(Dorroza.Settings.Site.Station settings, IAutomationHost host)
    {
        switch (settings.Type)
        {
            case StationType.Expo:
                IExpoQueue expoQueue = _state.GetExpoQueue(settings.Number, true);
                // Each automation gets its own tracker for this station number; the automation
                // starts and stops it in Initialize and Terminate.
                IPrimaryStationDeviceTracker expoPrimaryStationDeviceTracker = _primaryStationDeviceTrackerFactory.CreateTracker(settings.Number);
                return new ExpoAutomation(expoQueue, host, _stateService, expoPrimaryStationDeviceTracker, _timeProvider);
            case StationType.Fulfillment:
                IFulfillmentQueue fulfillmentQueue = _state.GetFulfillmentQueue(settings.Number, true);
                // The fulfillment automation is built the same way as the expo one, but with the
                // fulfillment queue.
                IPrimaryStationDeviceTracker fulfillmentPrimaryStationDeviceTracker = _primaryStationDeviceTrackerFactory.CreateTracker(settings.Number);
                return new FulfillmentAutomation(fulfillmentQueue, host, _stateService, fulfillmentPrimaryStationDeviceTracker, _timeProvider);
            case StationType.Make:
                IMakeQueue makeQueue = _state.GetMakeQueue(settings.Number, true);
                // The make automation is built the same way, but with the make queue.
                IPrimaryStationDeviceTracker makePrimaryStationDeviceTracker = _primaryStationDeviceTrackerFactory.CreateTracker(settings.Number);
                return new MakeAutomation(makeQueue, host, _stateService, makePrimaryStationDeviceTracker, _timeProvider);
            default:
                // With null, AutomationService still records itself as running but never starts
                // its backgrounder.
                return null;
        }
    }
}
