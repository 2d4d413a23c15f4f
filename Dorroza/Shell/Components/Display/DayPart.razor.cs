/*
 * Re-renders on day part changes from user state or settings. It subscribes in OnInitialized and
 * unsubscribes in Dispose so the handlers do not outlive the component.
 */
using Dorroza.User.State;
using Microsoft.AspNetCore.Components;
using Dorroza.Settings;

namespace Dorroza.Shell.Components.Display;

public partial class DayPart: ComponentBase, IDisposable
{
  [Inject]
  private ISettingsService SettingsService { get; set; }

  [Inject]
  private IUserState UserState { get; set; }

  protected override void OnInitialized()
  {
    UserState.DayPartChanged += UserState_DayPartChanged;
    SettingsService.DayPartChanged += OnDayPartChanged;
  }

  public void Dispose()
  {
    UserState.DayPartChanged -= UserState_DayPartChanged;
    SettingsService.DayPartChanged -= OnDayPartChanged;
  }

  private void UserState_DayPartChanged()
  {
    _ = InvokeAsync(StateHasChanged);
  }

  private void OnDayPartChanged(int number)
  {
    // Settings changes to other day parts are ignored. Only the number of the user's current day
    // part triggers a render.
    if (number == UserState.DayPart.Number)
    {
      _ = InvokeAsync(StateHasChanged);
    }
  }

}
