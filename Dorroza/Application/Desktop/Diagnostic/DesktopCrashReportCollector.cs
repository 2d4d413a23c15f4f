/*
 * Crash report collection on desktop does nothing and returns an already completed task, ignoring
 * the directory and token.
 */
using Dorroza.Diagnostic;

namespace Dorroza.Application.Desktop.Diagnostic;

internal class DesktopCrashReportCollector : ICrashReportCollector
{
    public Task CollectAsync(string directory, CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }
}
