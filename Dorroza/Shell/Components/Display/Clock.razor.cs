/*
 * Blazor clock that re-renders just after each minute boundary. OnInitialized schedules UpdateTime
 * through the injected scheduler, each run re-renders and schedules the next one, and Dispose
 * cancels whichever task is pending.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Dorroza.Shell.Extensions;

namespace Dorroza.Shell.Components.Display;

public partial class Clock: ComponentBase, IDisposable
{
  [Inject]
  private ITimeProvider TimeProvider { get; set; }

  [Inject]
  private ILogger<Clock> Logger { get; set; }

  [Inject]
  private global::IActionScheduler ActionScheduler { get; set; }

  protected override void OnInitialized() => Schedule();

  private Guid? _taskId;

  private void Schedule()
  {
    var current = TimeProvider.GetLocalNow();

    var time = current
      .TruncateToMinutes().AddMinutes(1)
      .AddMilliseconds(200);

    var delay = time - current;
    _taskId = ActionScheduler.RunIn(delay, UpdateTime);
  }

  private void UpdateTime()
  {
    try
    {
      _ = InvokeAsync(StateHasChanged);
      Logger.LogDebug("Displayed clock updated");
    } finally
    {
      // Scheduling sits in finally, so an exception while requesting the render or logging still
      // queues the next tick.
      Schedule();
    }
  }

  public void Dispose()
  {
    ActionScheduler.Cancel(_taskId);
  }
}
