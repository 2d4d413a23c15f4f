namespace Dorroza.Messaging.Site;

/// <summary>
/// Record of one delivery attempt. A 1.5 second attempt is stored as DurationMilliseconds 1500; the
/// int range limits it to about 24.8 days.
/// </summary>
public class WebhookAttemptRequest
{
    /// <summary>
    /// The result of a webhook attempt.
    /// </summary>
    public WebhookAttemptResult Result { get; set; }

    /// <summary>
    /// Details of the <see cref="Result"/>.
    /// </summary>
    public string? ResultDetails { get; set; }

    /// <summary>
    /// The time that the attempt was started.
    /// </summary>
    public DateTimeOffset StartTime { get; set; }

    /// <summary>
    /// The amount of time that the attempt took in milliseconds.
    /// </summary>
    public int DurationMilliseconds { get; set; }
} 
