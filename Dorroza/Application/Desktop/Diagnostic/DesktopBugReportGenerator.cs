/*
 * Marks bug report generation as unsupported on desktop; callers need to check IsSupported,
 * because Generate always throws NotSupportedException.
 */
using Dorroza.Application.Diagnostics;

namespace Dorroza.Application.Desktop.Diagnostic;

internal class DesktopBugReportGenerator : IBugReportGenerator
{
    public bool IsSupported => false;
    public bool Generate() => throw new NotSupportedException(
        "Bug report generation is not supported on Desktop."
    );
}
