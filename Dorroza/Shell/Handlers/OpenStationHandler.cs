/*
 * Opens a closed station, either directly or through a dialog. ExecuteAsync ignores unknown or
 * already open stations. It then counts the unreleased work that was rerouted from this station to
 * its reroute station. With none, it sends an OpenStation request to the state service; otherwise
 * it shows StationOpenDialog for the station and waits for it to close.
 */
using Dorroza.Settings;
using Dorroza.Shell.Dialogs;
using Dorroza.State;
using Dorroza.State.Services;
using MudBlazor;

namespace Dorroza.Shell.Handlers;

internal class OpenStationHandler
    :   IOpenStationHandler
{
    #region Fields

    private IDialogService _dialogService;
    private IStateService _stateService;
    private IState _state;
    private ISettingsService _settingsService;

    #endregion Fields

    #region Constructors

    public OpenStationHandler(
            IDialogService dialogService,
            IStateService stateService,
            IState state,
            ISettingsService settingsService)
    {
        _dialogService = dialogService;
        _stateService = stateService;
        _state = state;
        _settingsService = settingsService;
    }

    #endregion Constructors

    #region Methods

    public async Task ExecuteAsync(int number)
    {
        var station = _state.GetStation(number);

        if (station is null || station.IsOpen)
            return;

        // Example: make station 3 reroutes to station 5. If station 5 holds two unreleased items
        // whose original station is 3, the count is 2, and the dialog is shown instead of the
        // station opening directly.
        if (GetReroutedCount(station.RerouteStation!.Value, number) == 0)
        {
            await _stateService.OpenStationAsync(
                    new OpenStation { Station = number });
        }
        else
        {
            var parameters = new DialogParameters
            {
                { nameof(StationOpenDialog.Station), number },
            };

            await (await _dialogService.ShowAsync<StationOpenDialog>(
                    null,
                    parameters,
                    Constants.DialogConstants.OptionsBlurred)).Result;
        }
    }

    /// <summary>
    /// What gets counted depends on the reroute station's configured type: expo and fulfillment
    /// stations count orders, make stations count items, and any other type counts 0, which lets
    /// the station open directly.
    /// </summary>
    private int GetReroutedCount(int rerouteStation, int originalStation)
    {
        var rerouteStationSettings = _settingsService.GetStation(rerouteStation);

        return rerouteStationSettings.Type switch
        {
            StationType.Expo => _state.GetExpoQueue(rerouteStation)
                    .GetOrders()
                    .Count(i => !i.IsReleased && i.OriginalStation == originalStation),

            StationType.Fulfillment => _state.GetFulfillmentQueue(rerouteStation)
                    .GetOrders()
                    .Count(i => !i.Order.IsReleased && i.OriginalStation == originalStation),

            StationType.Make => _state.GetMakeQueue(rerouteStation)
                    .GetItems()
                    .Count(i => !i.IsReleased && i.OriginalStation == originalStation),

            _ => 0
        };
    }

    #endregion Methods
}
