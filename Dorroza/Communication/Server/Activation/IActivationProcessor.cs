using Dorroza.Activation.Site;
using Dorroza.Communication.Server.Activation;

namespace Dorroza.Communication.Server.Activation;

/// <summary>
/// A processor of the activation process.
/// </summary>
interface IActivationProcessor
{
    /// <summary>
    /// Gets the activation code.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>Returns an activation code.</returns>
    Task<ActivationResult?> CreateActivationAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Checks the activation status from the server.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>Returns activation progress.</returns>
    Task<ActivationProgress?> CheckStatusAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Stops checking activation code.
    /// </summary>
    void Stop();
}
