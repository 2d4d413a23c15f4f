namespace Dorroza.Application.Diagnostics;

/// <summary>
/// Generates a bug report, where the platform supports it.
/// </summary>
public interface IBugReportGenerator
{
    bool IsSupported { get; }

    bool Generate();
}
