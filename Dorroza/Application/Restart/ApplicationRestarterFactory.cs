using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Application.Restart;

/// <summary>
/// Default implementation of <see cref="IApplicationRestarterFactory"/> for resolving instances of <see cref="IApplicationRestarter"/>.
/// </summary>
/// <param name="serviceProvider">An <see cref="IServiceProvider"/> for retrieving the concrete instances of the interfaces.</param>
internal class ApplicationRestarterFactory(IServiceProvider serviceProvider) : IApplicationRestarterFactory
{
    #region Fields

    private readonly IServiceProvider _serviceProvider = serviceProvider;

    #endregion Fields

    #region Methods

    /// <summary>
    /// Creates an instance of <see cref="IApplicationRestarter"/>.
    /// </summary>
    /// <returns>An instance of <see cref="IApplicationRestarter"/> providing services to restart the application.</returns>
    public IApplicationRestarter Create()
    {
        // Each call resolves from the container, so whether callers share one restarter depends on
        // how it is registered.
        return _serviceProvider.GetRequiredService<IApplicationRestarter>();
    }

    #endregion Methods
}
