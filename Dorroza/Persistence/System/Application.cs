using Dorroza.Integrations.Site;
using Dorroza.Webhooks;

namespace Dorroza.Persistence.System;

/// <summary>
/// An integration application as stored on the device; the webhook secret is stored encrypted.
/// </summary>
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

    public ServicePermission[] ServicePermissions { get; set; }

    public DateTimeOffset Updated { get; set; }

    public string Verification { get; set; }

    public WebhookDeliveryMode WebhookDeliveryMode { get; set; }

    public string? WebhookSecret { get; set; }

    public WebhookTrigger[] WebhookTriggers { get; set; }

    public string WebhookUrl { get; set; }

    public string GenerateVerificationHash() => VerificationHash.Generate(ApiAccessKey, ApiAccessSecret, ApiAccessMode, Id,
        IncludeProductionItems, IsDeleted, IsEnabled, Name, ServicePermissions, Updated, WebhookDeliveryMode, WebhookSecret,
        WebhookTriggers, WebhookUrl);
}
