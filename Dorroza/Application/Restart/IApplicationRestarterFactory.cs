namespace Dorroza.Application.Restart;

/// <summary>
/// Provides services for resolving instances of <see cref="IApplicationRestarter"/>.
/// </summary>
public interface IApplicationRestarterFactory
{
    #region Methods

    /// <summary>
    /// Creates an instance of <see cref="IApplicationRestarter"/>.
    /// </summary>
    /// <returns>An instance of <see cref="IApplicationRestarter"/> providing services to restart the application.</returns>
    IApplicationRestarter Create();

    #endregion Methods
}
