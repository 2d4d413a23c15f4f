using Dorroza.Activation.Site;
using Dorroza.Activation;

namespace Dorroza.Communication.Server.Clients;

/// <summary>
/// A client interface for server activation services.
/// </summary>
interface IActivationsServiceClient
{
    /// <summary>
    /// Creates an activation code.
    /// </summary>
    /// <param name="systemId">A unique device host system id.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken" />.</param>
    /// <returns>Activation result</returns>
    Task<ActivationResult> CreateActivationAsync(string systemId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Check activation status.
    /// </summary>
    /// <param name="systemId">A unique device host system id.</param>
    /// <param name="code">An existing activation code.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken" />.</param>
    /// <returns>Activation status</returns>
    Task<ActivationStatusResult> CheckActivationStatusAsync(string systemId, string code, CancellationToken cancellationToken = default);
}
