namespace Dorroza.Application.Initialization.Progress;

/// <summary>
/// Represents the latest status update published for an initialization phase.
/// </summary>
/// <param name="Percent">Optional percentage (0-100). Null indicates indeterminate progress.</param>
/// <param name="Message">Optional contextual message describing the current activity.</param>
/// <param name="IsComplete">Indicates that the phase has finished successfully.</param>
public record InitializationStatus(int? Percent, string? Message, bool IsComplete);
