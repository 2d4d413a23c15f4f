/*
 * Builds date and time strings for an optional timestamp in OnInitialized, formatted with the
 * current culture.
 */
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Components.Display;

public partial class DateTimeDisplay : ComponentBase
{
  [Inject]
  private ITimeProvider TimeProvider { get; set; }

  [Parameter]
  public DateTimeOffset? Value { get; set; }

  [Parameter]
  public bool MultiLine { get; set; }

  [Parameter]
  public bool ShowSeconds { get; set; } = true;

  private string displayDate = string.Empty;
  private string displayTime = string.Empty;

  protected override void OnInitialized()
  {
    if (Value != null)
    {
      // The date is filled only when the value falls on a different calendar date than local now,
      // otherwise displayDate stays empty.
      if (Value.Value.Date != TimeProvider.GetLocalNow().Date)
      {
        SetDate(Value.Value);
      }

      SetTime(Value.Value);
    }
  }

  private void SetDate(DateTimeOffset value)
  {
    displayDate = value.ToString("d");
  }

  private void SetTime(DateTimeOffset value)
  {
    // "T" is the culture's long time pattern with seconds, and "t" is the short pattern without
    // them.
    displayTime = value.ToString(ShowSeconds ? "T" : "t");
  }
}
