using Dorroza.DataAnnotations;
using System.ComponentModel.DataAnnotations;

namespace Dorroza.Messaging.Site;

/// <summary>
/// Validated request to send one text message to a phone number. Message must hold at least one
/// character, and Phone must be present and pass the phone format check.
/// </summary>
public class TextRequest
{
    /// <summary>
    /// The date that this text request was created.
    /// </summary>
    [RequiredValue]
    public DateTimeOffset Created { get; set; }

    /// <summary>
    /// The time of expiry of the text.
    /// </summary>
    /// <remarks>
    /// If a message could not be <see cref="TextState.Sent"/> before this time, the message's state would be
    /// changed to <see cref="TextState.Stopped"/>.
    /// </remarks>
    [RequiredValue]
    public DateTimeOffset Expiry { get; set; }

    /// <summary>
    /// The unique ID of the text.
    /// </summary>
    [RequiredValue]
    public Guid Id { get; set; }

    /// <summary>
    /// The guest's ID.
    /// </summary>
    public int GuestMessage { get; set; }

    /// <summary>
    /// The name of the guest's message.
    /// </summary>
    public string? GuestMessageName { get; set; }

    /// <summary>
    /// The text message.
    /// </summary>
    [MinLength(1)]
    [Required]
    public string Message { get; set; } = null!;

    /// <summary>
    /// The order ID.
    /// </summary>
    public Guid? Order { get; set; }

    /// <summary>
    /// The name of the order.
    /// </summary>
    public string? OrderName { get; set; }

    /// <summary>
    /// The recipient's phone number.
    /// </summary>
    [Required]
    [Phone]
    public string? Phone { get; set; }

    /// <summary>
    /// The name of the site.
    /// </summary>
    [Required]
    public string SiteName { get; set; } = null!;

    /// <summary>
    /// The <see cref="TextTrigger"/> of the text.
    /// </summary>
    [Required]
    public TextTrigger Trigger { get; set; }

    /// <summary>
    /// Optional time to send at; null has no attribute forcing a value, so an unscheduled text
    /// passes validation. Expiry still applies either way.
    /// </summary>
    public DateTimeOffset? ScheduledAt { get; set; }
}
