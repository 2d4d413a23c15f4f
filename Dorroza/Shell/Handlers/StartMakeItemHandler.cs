/*
 * Starts a make item from the UI, releasing it first if needed. It sends a manual release and
 * waits up to 5000 for the item to report that it is released. It then sends a start request
 * unless the item is already started.
 */
namespace Dorroza.Shell.Handlers;

using Dorroza.State;
using Dorroza.State.Services;

internal class StartMakeItemHandler (
    IState state,
    IStateService stateService,
    ILogger<StartMakeItemHandler> logger) : IStartMakeItemHandler {
    protected readonly IState _state = state;
    protected readonly IStateService _stateService = stateService;

    protected readonly
        ILogger<StartMakeItemHandler> _logger = logger;

    public async Task ExecuteAsync(IMakeItem makeItem) {
        _logger.LogDebug("UI attempting to start '{Name}'", makeItem.Name);

        if (!makeItem.IsReleased) {
            await ReleaseMakeItem(makeItem);

            // The wait's result is not checked, so the start request below still goes out if the
            // release has not been seen by the timeout.
            await _state.WaitForConditionAsync(
                ( ) => makeItem.IsReleased, 5000);
        }

        // Returns early for an item that is already started, so repeated calls send no second
        // start request.
        if (makeItem.IsStarted)
            return;

        var start = new StartMakeItem {
            Item = makeItem.Id,
            Station = makeItem.Station
        };

        await _stateService.StartMakeItemAsync(start);
    }

    private async Task ReleaseMakeItem(IMakeItem makeItem) {
        if (makeItem.IsReleased)
            return;

        var release = new ReleaseMakeItem {
            Item = makeItem.Id,
            Station = makeItem.Station,
            Manual = true
        };

        await _stateService.ReleaseMakeItemAsync(release);
    }
}
