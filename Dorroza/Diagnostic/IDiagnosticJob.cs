namespace Dorroza.Diagnostic;

/// <summary>
/// Provides access to a diagnostic job and its state.
/// </summary>
public interface IDiagnosticJob
{
    #region Properties

    /// <summary>Gets the job identifier.</summary>
    Guid Id { get; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Cancels the job.
    /// </summary>
    void Cancel();

    #endregion Methods
}
