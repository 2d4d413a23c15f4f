/*
 * Switches the terminal's current queue and makes the oldest party still open in that queue the
 * user's current party. The queue comes from the button's parameters. When none is set, it comes
 * from a prompt that lists the configured queues sorted by name. The whole sequence runs inside
 * one wait scope, so the wait indicator stays up through the prompt, the lookup and the party
 * change. The function returns false when the user cancels or the queue is unknown, and true
 * otherwise.
 */
using System.Linq;
using Dorroza.Components.Device;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Ordering.User;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.Views.Components;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

internal class ChangeQueueHandler : ButtonFunctionHandler<ChangeQueueParameters>
{
  private readonly IMessageDialogService _messageDialogService;
  private readonly IInputDialogService _inputDialogService;
  private readonly IOrderingState _orderingState;
  private readonly IOrderingUIState _orderingUIState;
  private readonly ISettingsService _settingsService;
  private readonly IUserOrderingService _userService;
  private readonly IWaitService _waitService;

  public ChangeQueueHandler(IUserOrderingService userService, IOrderingUIState orderingUIState,
    IOrderingState orderingState, ISettingsService settingsService, IMessageDialogService messageDialogService,
    IInputDialogService inputDialogService, IWaitService waitService) : base("ChangeQueue")
  {
    _inputDialogService = inputDialogService;
    _messageDialogService = messageDialogService;
    _orderingState = orderingState;
    _orderingUIState = orderingUIState;
    _settingsService = settingsService;
    _userService = userService;
    _waitService = waitService;
  }

  protected override async Task<bool> InvokeAsync(ChangeQueueParameters functionParameters)
  {
    var queueId = functionParameters.QueueId;
        using (await _waitService.StartWaitAsync())
        {
          // Without a configured queue the user must pick one; cancelling the prompt returns false
          // and changes nothing.
          if (!queueId.HasValue)
          {
            var buttons = (from tempQueue in _settingsService.GetQueues().OrderBy(i => i.Name)
              select new ButtonChoice {Label = tempQueue.Name, Tag = tempQueue})
              .ToList();
            var button = await _inputDialogService.OpenButtonPromptAsync(ButtonFunctions.SelectAQueue, buttons);
            if (button == null)
            {
              return false;
            }

            queueId = (button as Dorroza.Ordering.Settings.Site.Queue)!.Id;
          }

          // The id, whether configured or picked, is looked up in settings, so a queue missing
          // from settings is reported as an error instead of being applied.
          var queue = _settingsService.GetQueue(queueId.Value);
          if (queue == null)
          {
            await _messageDialogService.PromptErrorAsync(ButtonFunctions.QueueNotFound);
            return false;
          }

          // The UI's current queue is set before the party lookup; when the queue has no party
          // that is not closed, party is null and the current party is set to none.
          _orderingUIState.CurrentQueueId = queue.Id;
          var stateQueue = _orderingState.GetQueue(queueId.Value);
          var party = _orderingState.GetOldestNotClosedPartyInQueue(queue.Id);

          await _userService.SetCurrentPartyAsync(party?.Id);
        }

        return true;
  }
}
