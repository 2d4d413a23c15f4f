/*
 * Shared base for webhook-driven integrations; Required rejects a null, empty or whitespace-only
 * secret.
 */
using System.ComponentModel.DataAnnotations;

namespace Dorroza.Settings.Integrations.System;

public abstract class WebhookSettings : ISystemApplicationSettings
{
    [Required]
    public string Secret { get; set; }

    [Dorroza.DataAnnotations.RequiredValue]
    public Guid SiteIdentifierCustomField { get; set; }
}
