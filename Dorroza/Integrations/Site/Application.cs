/*
 * Stored integration application: API key, secret and access mode, enabled and deleted flags,
 * granted service permissions, and webhook URL, secret, triggers and delivery mode.
 */
using Dorroza.Webhooks;
using System;

namespace Dorroza.Integrations.Site;

public class Application
{
    public string ApiAccessKey { get; set; }

    public string ApiAccessSecret { get; set; }

    public ApiAccessMode ApiAccessMode { get; set; }

    public Guid Id { get; set; }

    public bool IncludeProductionItems { get; set; }

    public bool IsDeleted { get; set; }

    public bool IsEnabled { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// Permissions granted to this application. As an array, it can be null or empty.
    /// </summary>
    public ServicePermission[] ServicePermissions { get; set; }

    public DateTimeOffset Updated { get; set; }

    public WebhookDeliveryMode WebhookDeliveryMode { get; set; }

    public string WebhookSecret { get; set; }

    public WebhookTrigger[] WebhookTriggers { get; set; }

    public string WebhookUrl { get; set; }
}
