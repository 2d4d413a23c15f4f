namespace Dorroza.Application.Status;

/// <summary>
/// Exposes the newest blocking application error.
/// </summary>
public interface IApplicationErrorService
{
    /// <summary>
    /// Gets the newest error message, or null when there is none.
    /// </summary>
    string? Error { get; }

    /// <summary>
    /// Raised with the newest error message (null when cleared) and the type that changed.
    /// </summary>
    event Action<string?, ErrorType?>? ErrorChanged;
}
