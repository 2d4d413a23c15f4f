/*
 * Copies the same fourteen fields between the persisted Application record and the site
 * Application model, in both directions. ToLocal creates an empty record and fills it through
 * Update, while ToRemote builds a new site object from a record, so the field list lives in two
 * places.
 */
using Dorroza.Persistence.System;

namespace Dorroza.Integrations;

using Application = Dorroza.Persistence.System.Application;

internal class ApplicationTranslator : IApplicationTranslator
{
    public Application ToLocal(Dorroza.Integrations.Site.Application remote)
    {
        var local = new Application();
        // Going through Update means any field added there also reaches newly created records.
        Update(local, remote);
        return local;
    }

    public Dorroza.Integrations.Site.Application ToRemote(Application local)
    {
        return new Dorroza.Integrations.Site.Application
        {
            ApiAccessMode = local.ApiAccessMode,
            ApiAccessKey = local.ApiAccessKey,
            ApiAccessSecret = local.ApiAccessSecret,
            Id = local.Id,
            IsDeleted = local.IsDeleted,
            IsEnabled = local.IsEnabled,
            Name = local.Name,
            ServicePermissions = local.ServicePermissions,
            Updated = local.Updated,
            WebhookDeliveryMode = local.WebhookDeliveryMode,
            WebhookSecret = local.WebhookSecret,
            WebhookTriggers = local.WebhookTriggers,
            WebhookUrl = local.WebhookUrl,
            IncludeProductionItems = local.IncludeProductionItems
        };
    }

    /// <summary>
    /// Overwrites every mapped field of an existing record in place, Id and Updated included, so
    /// afterwards the record matches the remote copy. A field added to both models must be added
    /// here and in ToRemote to survive a round trip.
    /// </summary>
    public void Update(Application local, Dorroza.Integrations.Site.Application remote)
    {
        local.ApiAccessMode = remote.ApiAccessMode;
        local.ApiAccessKey = remote.ApiAccessKey;
        local.ApiAccessSecret = remote.ApiAccessSecret;
        local.Id = remote.Id;
        local.IsDeleted = remote.IsDeleted;
        local.IsEnabled = remote.IsEnabled;
        local.Name = remote.Name;
        local.ServicePermissions = remote.ServicePermissions;
        local.Updated = remote.Updated;
        local.WebhookDeliveryMode = remote.WebhookDeliveryMode;
        local.WebhookSecret = remote.WebhookSecret;
        local.WebhookTriggers = remote.WebhookTriggers;
        local.WebhookUrl = remote.WebhookUrl;
        local.IncludeProductionItems = remote.IncludeProductionItems;
    }
}
