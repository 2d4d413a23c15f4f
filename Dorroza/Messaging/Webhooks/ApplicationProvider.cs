/*
 * Answers which webhook applications should receive a trigger for an order destination, and caches
 * each answer under the pair of trigger and destination. On a cache miss it filters the
 * application service's list against each application's integration settings, copies the
 * integration URL onto local-delivery applications and stores the resulting array. Initialize
 * subscribes to application and integration changes, and each change empties the whole cache so
 * the next request recomputes. One lock guards the dictionary for lookups, fills and clears.
 */
namespace Dorroza.Messaging.Webhooks;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dorroza.Integrations;
using Dorroza.Integrations.Site;
using Dorroza.Settings;
using Dorroza.Webhooks;

internal class ApplicationProvider : IApplicationProvider {
    private readonly IApplicationService _applicationService;
    /// <summary>
    /// Keys include null destinations, so (trigger, null) is cached separately from every numbered
    /// destination.
    /// </summary>
    private readonly Dictionary<(WebhookTrigger, int?), Application[]> _applications;
    private readonly Lock _lockObject;
    private readonly ISettingsService _settingsService;

    public ApplicationProvider(IApplicationService applicationService, ISettingsService settingsService) {
        _applicationService = applicationService;
        _applications = [];
        _lockObject = new();
        _settingsService = settingsService;
    }

    public Application[] GetApplications(WebhookTrigger trigger, int? orderDestination) {
        // The using scope releases the lock even if filtering throws, and then nothing is cached
        // for the key.
        using (_lockObject.EnterScope()) {
            var key = (trigger, orderDestination);

            if (!_applications.TryGetValue(key, out var value)) {
                value = [.. _applicationService.GetApplications().Where(i => {
                    var integration = _settingsService.GetIntegrationByApplication(i.Id, false);
                    if (integration is null || integration.Disabled) {
                        return false;
                    } else if (integration.LimitedByDestination) {
                        // A null destination is rejected. A destination missing from a non-null
                        // list is rejected too: with Destinations [3, 5], destination 4 fails and
                        // 5 passes. If the list is null, ?.Contains yields null, which is not
                        // false, so the application passes.
                        if (orderDestination is null || integration.Destinations?.Contains(orderDestination.Value) == false) {
                            return false;
                        }
                    }

                    // Local delivery needs a URL from the integration, so applications without
                    // one are dropped.
                    if (i.WebhookDeliveryMode == WebhookDeliveryMode.Local && string.IsNullOrEmpty(integration.WebhookUrl)) {
                        return false;
                    }

                    // An application that passes every integration check is kept only if the
                    // trigger is among its webhook triggers.
                    return i.WebhookTriggers.Contains(trigger);
                })];

                foreach (var application in value) {
                    // Only local-delivery applications take their URL from the integration; other
                    // modes keep their own.
                    if (application.WebhookDeliveryMode == WebhookDeliveryMode.Local) {
                        var integration = _settingsService.GetIntegrationByApplication(application.Id, false);

                        if (integration is not null) {
                            application.WebhookUrl = integration.WebhookUrl;
                        }
                    }
                }

                // Add can't meet a duplicate key, because the miss check and the insert happen
                // while the lock is held.
                _applications.Add(key, value);
            }

            // The cached array is returned as is, so every caller for the same key gets the same
            // instance.
            return value;
        }
    }

    public void Initialize() {
        _applicationService.ApplicationsChanged += ApplicationService_ApplicationsChanged;
        _settingsService.IntegrationChanged += IntegrationService_IntegrationChanged;
    }

    private void ApplicationService_ApplicationsChanged() {
        using (_lockObject.EnterScope()) {
            _applications.Clear();
        }
    }

    /// <summary>
    /// The changed integration's id is not used; every entry is cleared.
    /// </summary>
    private void IntegrationService_IntegrationChanged(int value) {
        using (_lockObject.EnterScope()) {
            _applications.Clear();
        }
    }
}
