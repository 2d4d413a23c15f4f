namespace Dorroza.Messaging.Site;

/// <summary>
/// Outcome of one attempt. Members have no explicit values, so Success is 0 and reordering them
/// changes any stored numbers.
/// </summary>
public enum WebhookAttemptResult
{
    /// <summary>
    /// Successful response.
    /// </summary>
    Success,

    /// <summary>
    /// Unsuccessful response.
    /// </summary>
    Error,

    /// <summary>
    /// No response but the attempt had to be stopped due to
    /// a handled event.
    /// </summary>
    Aborted,

    /// <summary>
    /// No response and timeout.
    /// </summary>
    Timeout,
}
