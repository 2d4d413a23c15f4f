using Microsoft.AspNetCore.Components.Web;

namespace Dorroza.Shell.Components;

/// <summary>
/// Catches an exception thrown while rendering the layout, logs it, and shows the default error
/// content in place of the layout.
/// </summary>
public class CustomErrorBoundary : ErrorBoundary
{
    [Inject] private ILogger<CustomErrorBoundary> Logger { get; set; } = null!;

    protected override Task OnErrorAsync(Exception exception)
    {
        Logger.LogError(exception, "Unhandled exception while rendering");
        return Task.CompletedTask;
    }
}
