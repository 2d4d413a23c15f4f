using System.ComponentModel.DataAnnotations;
using System.Text.Json.Nodes;
using Dorroza.DataAnnotations;
using Dorroza.Json;
using Dorroza.Webhooks;

namespace Dorroza.Messaging.Site;

/// <summary>
/// Validated request to deliver a webhook. Data is written through RawJsonConverter and must be
/// non-empty, and Url must pass the URL format check.
/// </summary>
public class WebhookRequest
{
    /// <summary>
    /// The application ID.
    /// </summary>
    [RequiredValue]
    public Guid Application { get; set; }

    /// <summary>
    /// The application name.
    /// </summary>
    [Required]
    public string ApplicationName { get; set; } = null!;

    /// <summary>
    /// The date that the webhook was created.
    /// </summary>
    [RequiredValue]
    public DateTimeOffset Created { get; set; }

    /// <summary>
    /// The JSON event details.
    /// </summary>
    [MinLength(1)]
    [Required]
    [System.Text.Json.Serialization.JsonConverter(typeof(RawJsonConverter))]
    public string Data { get; set; } = null!;

    /// <summary>
    /// The time that the webhook request expires. Delivery NO LONGER
    /// needs to be attempted after this time.
    /// </summary>
    [RequiredValue]
    public DateTimeOffset Expiry { get; set; }

    /// <summary>
    /// Headers for the HTTP request.
    /// </summary>
    public KeyValuePair<string, string>[] Headers { get; set; } = Array.Empty<KeyValuePair<string, string>>();

    /// <summary>
    /// The unique ID of the webhook request.
    /// </summary>
    [RequiredValue]
    public Guid Id { get; set; }

    /// <summary>
    /// The order ID.
    /// </summary>
    public Guid? Order { get; set; }

    /// <summary>
    /// The name of the order.
    /// </summary>
    public string? OrderName { get; set; }

    /// <summary>
    /// The name of the site.
    /// </summary>
    [Required]
    public string SiteName { get; set; } = null!;

    /// <summary>
    /// The URL to deliver the webhook HTTP request to.
    /// </summary>
    [Url]
    [Required]
    public string Url { get; set; } = null!;

    /// <summary>
    /// The <see cref="WebhookTrigger"/>.
    /// </summary>
    [Required]
    public WebhookTrigger Trigger { get; set; }
}
