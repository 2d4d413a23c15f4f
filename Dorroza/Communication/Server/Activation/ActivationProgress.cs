namespace Dorroza.Communication.Server.Activation;

/// <summary>
/// Reports the state of the registration activation.
/// </summary>
public enum ActivationProgress
{
    /// <summary>
    /// Polling continues only while PendingRedemption is reported.
    /// </summary>
    PendingRedemption,
    Expired,
    Activated
}
