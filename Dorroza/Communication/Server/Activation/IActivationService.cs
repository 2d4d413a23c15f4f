using Dorroza.Activation.Site;
using Dorroza.Communication.Server.Activation;

namespace Dorroza.Communication.Server.Activation;

/// <summary>
/// An activation service.
/// </summary>
interface IActivationService
{
    /// <summary>
    /// Starts the activation service.
    /// </summary>
    /// <returns>Returns activation result.</returns>
    Task<ActivationResult?> CreateActivationAsync();

    /// <summary>
    /// Cancels the current activation operation.
    /// </summary>
    void CancelActivation();

    /// <summary>
    /// Occurs when server activation status has changed.
    /// </summary>
    event Action<ActivationProgress>? ActivationProgressChanged;
}
