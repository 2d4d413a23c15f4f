/*
 * Sends the current party. The validation helper resolves the party, and a null result ends the
 * call with false. Otherwise a SendParty request with the party id and the local time goes to the
 * ordering service, and true is returned once it completes; service exceptions are not caught
 * here.
 */
using Dorroza.Ordering;
using Dorroza.Ordering.Services;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

internal class SendPartyHandler : ButtonFunctionHandler {
    private readonly IOrderingService _orderingService;
    private readonly IValidationHelper _validationHelper;

    public SendPartyHandler(IOrderingService orderingService, IValidationHelper validationHelper) : base("SendParty") {
        _orderingService = orderingService;
        _validationHelper = validationHelper;
    }

    protected override async Task<bool> InvokeAsync() {
        var party = _validationHelper.GetParty(true);
        if (party is null) {
            return false;
        }
        var sendParty = new SendParty {
            PartyId = party.Id,
            Time = DateTimeOffset.Now,
        };
        await _orderingService.SendPartyAsync(sendParty);
        return true;
    }
}
