/*
 * Finishes a make item by sending a FinishMakeItem request, with the item's id and station, to the
 * state service. An item whose status is already Finished is skipped without a request.
 */
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.Extensions.Logging;

namespace Dorroza.Shell.Handlers;

internal class FinishMakeItemHandler
    :   IFinishMakeItemHandler
{
    #region Fields

    protected readonly IState _state;
    protected readonly IStateService _stateService;
    protected readonly ILogger<FinishMakeItemHandler> _logger;

    #endregion Fields

    #region Constructors

    public FinishMakeItemHandler(
            IState state,
            IStateService stateService,
            ILogger<FinishMakeItemHandler> logger)
    {
        _state = state;
        _stateService = stateService;
        _logger = logger;
    }

    #endregion Constructors

    #region Methods

    public async Task ExecuteAsync(IMakeItem makeItem)
    {
        _logger.LogDebug("UI attempting to finish '{makeItem}'", makeItem.Name);

        if (makeItem.Status == Status.Finished)
            return;

        var request = new FinishMakeItem { Item = makeItem.Id, Station = makeItem.Station };

        // Exceptions from the state service are not caught here and reach the caller, unlike the
        // expo order handler, which turns a StateException into false.
        await _stateService.FinishMakeItemAsync(request);
    }

    #endregion Methods
}
