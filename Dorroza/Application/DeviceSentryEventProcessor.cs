using Dorroza.Communication;
using Dorroza.Settings;
using Dorroza.SiteInfo;
using Sentry;
using Sentry.Extensibility;

namespace Dorroza.Application;

/// <summary>
/// Processes Sentry events to attach device, site, and network metadata to the user profile.
/// </summary>
/// <remarks>
/// Creates an event processor for Sentry for the device.
/// </remarks>
internal class DeviceSentryEventProcessor(
    IDeviceHostConfigProperties configuration,
    ICommunicationStatus communicationStatus,
    ISiteInfoService siteInfoService,
    ISettingsService settingsService) : ISentryEventProcessor
{
    private readonly ICommunicationStatus _communicationStatus = communicationStatus;
    private readonly IDeviceHostConfigProperties _configuration = configuration;
    private readonly ISiteInfoService _siteInfoService = siteInfoService;
    private readonly ISettingsService _settingsService = settingsService;

    /// <summary>
    /// Enriches the provided Sentry event with site, device, and network metadata.
    /// </summary>
    /// <param name="event">The Sentry event to enrich.</param>
    /// <returns>The enriched Sentry event.</returns>
    public SentryEvent Process(SentryEvent @event)
    {
        // Rebuilt on every event so address and settings reflect capture time rather than startup.
        var info = SentryUserBuilder.Build(_configuration, _communicationStatus, _siteInfoService, _settingsService);
        // Overwrites any user already set on the event.
        @event.User = new SentryUser
        {
            Id = info.Id,
            IpAddress = info.IpAddress,
            Other = info.Other,
            Username = info.Username,
        };
        // Returns the same instance; in Sentry a null return from a processor drops the event.
        return @event;
    }
}
