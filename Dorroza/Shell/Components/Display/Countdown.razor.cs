/*
 * Countdown parameters: an end time, whether negative values are allowed, and a display format
 * that FormatToJs maps to a lowercase string.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Components.Display;

public partial class Countdown: ComponentBase
{
  [Parameter]
  public DateTimeOffset End { get; set; }

  [Parameter]
  public bool NegativeEnabled { get; set; }

  [Parameter]
  public DisplayFormat Format { get; set; } = DisplayFormat.Seconds;

  public enum DisplayFormat
  {
    Minutes,
    Seconds,
    TotalSeconds
  }

  /// <summary>
  /// Any value not matched explicitly falls back to "seconds", the same result as
  /// DisplayFormat.Seconds.
  /// </summary>
  private static string FormatToJs(DisplayFormat format) =>
    format switch {
      DisplayFormat.Minutes => "minutes",
      DisplayFormat.TotalSeconds => "totalseconds",
      _ => "seconds"
    };
}
