/*
 * Moves the single selected item of the current order to another course. The course comes from the
 * button's parameters or is picked from a prompt of configured courses sorted by name. With zero
 * or several items selected nothing happens and the function still returns true. A request is sent
 * only when the chosen course differs from the item's, and after a successful change the
 * selections are cleared and service details are shown.
 */
using System.Linq;
using Dorroza.Components.Device;
using Dorroza.Ordering;
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Ordering.State;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Models.OrderViews;
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.Views.Components;
using IOrderingService = Dorroza.Ordering.Services.IOrderingService;

namespace Dorroza.Shell.ButtonFunctions.Handlers;

using ButtonFunctions = Dorroza.Shell.Resources.ButtonFunctions;

internal class CourseHandler : ButtonFunctionHandler<CourseParameters>
{
  private readonly IMessageDialogService _messageDialogService;
  private readonly IInputDialogService _inputDialogService;
  private readonly IOrderingService _orderingService;
  private readonly IOrderingUIState _orderingUIState;
  private readonly ISettingsService _settingsService;
  private readonly IValidationHelper _validationHelper;

  public CourseHandler(IOrderingService orderingService, 
      IOrderingUIState orderingUIState,
    ISettingsService settingsService, IMessageDialogService messageDialogService, IInputDialogService inputDialogService, IValidationHelper validationHelper) : base(
    "Course")
  {
    _inputDialogService = inputDialogService;
    _messageDialogService = messageDialogService;
    _orderingService = orderingService;
    _orderingUIState = orderingUIState;
    _settingsService = settingsService;
    _validationHelper = validationHelper;
  }

  protected override async Task<bool> InvokeAsync(CourseParameters functionParameters)
  {
    var currentOrderView = _orderingUIState.GetCurrentOrderView();
    var selectedItems = currentOrderView.SelectedItems.Select(i => i.Id).ToList();
    // Exactly one selected item is required; selecting two items skips the whole body and returns
    // true.
    if (selectedItems.Count == 1)
    {
      var order = _validationHelper.GetOrder(false, true);
      if (order == null)
      {
        return false;
      }

      // The selected id comes from the order view, so it is looked up again on the order and
      // reported if the order no longer holds it.
      var orderItem = order.GetItem(selectedItems[0]);
      if (orderItem == null)
      {
        await _messageDialogService.PromptErrorAsync(ButtonFunctions.ItemNotFoundOnOrder);
        return false;
      }

      var courseId = functionParameters.CourseId;
      // Cancelling the course prompt returns false without changing the item.
      if (!courseId.HasValue)
      {
        var buttons = (from tempCourse in _settingsService.GetCourses().OrderBy(i => i.Name)
            select new ButtonChoice {Label = tempCourse.Name, Tag = tempCourse})
          .ToList();
        var button = await _inputDialogService.OpenButtonPromptAsync(ButtonFunctions.SelectACourse, buttons);
        if (button == null)
        {
          return false;
        }

        courseId = (button as Dorroza.Settings.Site.Course)!.Id;
      }

      // When the chosen course equals the item's current one, no request is sent and the selection
      // is left as it was.
      if (courseId != orderItem.CourseId)
      {
        var updateCourseOnItem = new UpdateCourseOnItem
        {
          OrderId = order.Id,
          OrderItemId = orderItem.Id,
          CourseId = courseId
        };

        try
        {
          await _orderingService.UpdateCourseOnItemAsync(updateCourseOnItem);
        }
        catch (OrderingException ex)
        {
          await _messageDialogService.PromptErrorAsync(ex.Message);
          return false;
        }

        // The view is fetched again here, and selections are cleared only after the update
        // succeeded, since a failure returns above.
        _orderingUIState.GetCurrentOrderView().ClearSelections(true);
        _orderingUIState.ShowServiceDetails = true;
      }
    }

    return true;
  }
}
